/*
 * Exercises the portal's data-access layer against a test database, using the ExecuteSql,
 * ExecuteQuery and Folder helpers inherited from DatabaseTest. Each fact seeds rows through the
 * layer's own insert methods or through raw SQL, then reads them back through its getters and
 * checks ids, counts, ordering and returned values. Several asserts expect identity values and
 * list order to follow insertion order within a fact, so the steps inside a fact must keep their
 * sequence. The last two facts drive the Access helper class directly: connections, cached
 * parameters, paging, transactions and the mapping between sentinel values and DBNull.
 */
using System;
using System.Data;
using System.Data.OleDb;
using System.Linq;
using IxsaZo.Portal.BizEntities;
using IxsaZo.Portal.Facilities;
using Xunit;

namespace IxsaZo.Portal.DAC.Tests
{
    public class UsersAndRightsTests : DatabaseTest
    {
        [Fact]
        public void J10_Users()
        {
            // UserInfoAdd creates a member row under the given id and name plus a login account
            // for it; that account is expected to have login name "admin", and its id is the
            // baseline for the next insert.
            int adminID = UserInfos.UserInfoAdd(21, "测试会员", "13800000000");
            UserInfoObject admin = UserInfos.UserInfoGetByUserID(adminID);
            Assert.Equal("admin", admin.LoginName);
            Assert.Equal(21, admin.MemberID);
            Assert.Equal("测试会员", MemberInfos.MemberInfoGeByMemberID(21).MemberName);

            // The asserted id is adminID + 1, so no other user row may be created between these
            // two calls.
            int id = UserInfos.UserInfoInsert("zhang", "p1", "h1", "张三", 50, "");
            Assert.Equal(adminID + 1, id);
            // Login compares the third insert argument, not the second: "h1" succeeds while "p1"
            // returns null.
            Assert.Equal("张三", UserInfos.UserInfoLoginWithMD5("zhang", "h1").UserName);
            Assert.Null(UserInfos.UserInfoLoginWithMD5("zhang", "p1"));
            // Admin login rejects the same credentials until UserType is set to 1 directly in the
            // table, after which it returns this user.
            Assert.Null(UserInfos.UserInfoLoginByAdmin("zhang", "h1"));
            ExecuteSql("Update UserInfo Set UserType=1 Where UserID=" + id);
            Assert.Equal(id, UserInfos.UserInfoLoginByAdmin("zhang", "h1").UserID);

            // The update also changes the login name to "zhangsan", which is why the later login
            // uses the new name; it returns the affected row count.
            Assert.Equal(1, UserInfos.UserInfoUpdate(id, "zhangsan", "张三丰", 80, "改"));
            UserInfoObject client = UserInfos.UserInfoGetByUserIDForClient(id);
            Assert.Equal("张三丰", client.UserName);
            Assert.Equal(80, client.LimitRowCount);
            Assert.Equal("", client.PassWord2);

            // The three-argument overload sets both password columns, while the two-argument one
            // changes only the value checked at login, so PassWord still reads "p2" after logging
            // in with "h3".
            Assert.Equal(1, UserInfos.UpdatePassWord(id, "p2", "h2"));
            Assert.Equal("p2", UserInfos.UserInfoGetByUserID(id).PassWord);
            Assert.Equal(1, UserInfos.UpdatePassWord(id, "h3"));
            UserInfoObject changed = UserInfos.UserInfoLoginWithMD5("zhangsan", "h3");
            Assert.Equal("p2", changed.PassWord);

            UserInfos.UserInfoInsert("li", "", "", "李四", 0, "");
            int rowCount;
            // The first paging argument is the 1-based page index and the second the page size,
            // and rowCount counts every match regardless of paging. With one match for "张", page 2
            // of size 1 is empty; with three users and no filter, page 2 of size 2 holds only the
            // third row, "li".
            DataTable page = UserInfos.UserInfoGetList(out rowCount, 2, 1, "张");
            Assert.Equal(1, rowCount);
            Assert.Empty(page.Rows);
            page = UserInfos.UserInfoGetList(out rowCount, 2, 2, "");
            Assert.Equal(3, rowCount);
            Assert.Equal("li", page.Rows[0]["LoginName"]);

            // Users are deleted outright, so the getter returns null afterwards, unlike rights
            // below, which stay with State 0.
            Assert.Equal(1, UserInfos.UserInfoDelete(id));
            Assert.Null(UserInfos.UserInfoGetByUserID(id));
        }

        [Fact]
        public void MemberRunsForAYear()
        {
            UserInfos.UserInfoAdd(30, "年会员", "");
            MemberInfoObject member = MemberInfos.MemberInfoGeByMemberID(30);
            // StartDate is expected to be stamped with the current time, within five minutes of
            // the test clock, and EndDate to be exactly one year later.
            Assert.True((DateTime.Now - member.StartDate).TotalMinutes < 5);
            Assert.Equal(member.StartDate.AddYears(1), member.EndDate);
        }

        [Fact]
        public void J11_MembersAndMessages()
        {
            UserInfos.UserInfoAdd(11, "会员甲", "");
            // LoginTimes starts at 0 and each call adds one and stamps LastVisitorTime. For an
            // unknown member the call affects 0 rows and creates nothing, so the getter then
            // returns null.
            Assert.Equal(0, MemberInfos.MemberInfoGeByMemberID(11).LoginTimes);
            Assert.Equal(1, MemberInfos.MemberInfoUpdateLoginTimes(11));
            MemberInfos.MemberInfoUpdateLoginTimes(11);
            MemberInfoObject member = MemberInfos.MemberInfoGeByMemberID(11);
            Assert.Equal(2, member.LoginTimes);
            Assert.True((DateTime.Now - member.LastVisitorTime).TotalMinutes < 5);
            Assert.Equal(0, MemberInfos.MemberInfoUpdateLoginTimes(12));
            Assert.Null(MemberInfos.MemberInfoGeByMemberID(12));

            Assert.Equal(1, LeaveMessages.LeaveMessageInsert("王五", "w@x.cn", "请联系我", "127.0.0.1"));
            // The stored message is read with raw SQL so the check covers the MessageContent
            // column itself.
            DataRow message = ExecuteQuery("Select * From LeaveMessage").Rows[0];
            Assert.Equal("请联系我", message["MessageContent"]);
        }

        [Fact]
        public void J12_Rights()
        {
            SysRights.SysRightAdd("系统");
            SysRights.SysRightAdd("用户管理");
            SysRights.SysRightAdd("报表");
            // The three rights are expected back in insertion order, so indexes 0, 1 and 2 map to
            // the three names.
            SysRightList all = SysRights.SysRightGetList();
            int system = all[0].RightID, users = all[1].RightID, reports = all[2].RightID;
            // Raw SQL builds a tree: system has RightLevel 1 and ParentRightID 0, users (Pos 1)
            // and reports (Pos 2) sit under it, role 5 grants system and users, and user 7 holds
            // role 5.
            ExecuteSql("Update SysRight Set RightLevel=1, Pos=2, ParentRightID=0 Where RightID=" + system);
            ExecuteSql("Update SysRight Set RightLevel=2, Pos=1, ParentRightID=" + system + ", Url='user.aspx' Where RightID=" + users);
            ExecuteSql("Update SysRight Set RightLevel=2, Pos=2, ParentRightID=" + system + ", Url='report.aspx' Where RightID=" + reports);
            ExecuteSql("Insert Into SysRoleRight (RoleID,RightID) Values (5," + system + ")");
            ExecuteSql("Insert Into SysRoleRight (RoleID,RightID) Values (5," + users + ")");
            ExecuteSql("Insert Into SysUserRole (UserID,RoleID) Values (7,5)");

            Assert.Equal(1, SysRights.SysRightUpdate(reports, "报表中心"));
            Assert.Equal("报表中心", SysRights.SysRightGeByRightID(reports).RightName);
            Assert.Equal(new[] { system, users, reports }, SysRights.SysRightGetList().Select(r => r.RightID).ToArray());
            Assert.Equal(2, SysRights.SysRightGetListForClient().Rows.Count);
            // Through role 5, user 7 gets two rights in the table form, but the list form returns
            // only system, the entry with RightLevel 1.
            Assert.Equal(2, SysRights.SysRightGetByUserID(7).Rows.Count);
            Assert.Equal(system, Assert.Single(SysRights.SysRightGetListByUserID(7)).RightID);
            // Without the second argument only the Pos 1 child comes back; passing 2 returns only
            // reports.
            SysRightObject child = Assert.Single(SysRights.SysRightGetListByParentID(system));
            Assert.Equal("user.aspx", child.Url);
            Assert.Equal(reports, Assert.Single(SysRights.SysRightGetListByParentID(system, 2)).RightID);

            // Delete is a soft delete: the row stays with State 0 and then drops out of both the
            // full list and the by-parent list.
            Assert.Equal(1, SysRights.SysRightDelete(users));
            Assert.Equal(0, SysRights.SysRightGeByRightID(users).State);

            // SysUserRightUpdate reads rights from a table with a RightID column; here user 8 is
            // granted reports only.
            DataTable grants = new DataTable();
            grants.Columns.Add("RightID", typeof(int));
            grants.Rows.Add(reports);
            SysUserRights.SysUserRightUpdate(8, grants);
            SysUserRights.SysUserRightInsert(8, users);
            // Inserting the soft-deleted users right still does not grant access to its page.
            Assert.False(SysUserRights.SysUserRightHasRight(8, "user.aspx"));
            Assert.Empty(SysRights.SysRightGetListByParentID(system));
            Assert.Equal(new[] { system, reports }, SysRights.SysRightGetList().Select(r => r.RightID).ToArray());
            Assert.True(SysUserRights.SysUserRightHasRight(8, "report.aspx"));
            Assert.False(SysUserRights.SysUserRightHasRight(9, "user.aspx"));
            // User 1 passes for any url, even one no right uses; user 9 has no grants and fails,
            // and a null url fails for user 8.
            Assert.True(SysUserRights.SysUserRightHasRight(1, "nothing.aspx"));
            Assert.False(SysUserRights.SysUserRightHasRight(8, null));

            DataTable view = SysUserRights.SysUserRightGetListByUserID(8);
            // The per-user view lists the two remaining rights, with IsSel holding the RightID
            // when it is granted and 0 otherwise, so system shows 0 and reports shows its own id.
            Assert.Equal(new[] { 0, reports }, view.Rows.Cast<DataRow>().Select(r => (int)r["IsSel"]).ToArray());
            Assert.Equal(system, (int)view.Rows[1]["ParentID"]);

            // Clearing user 8's grants leaves every IsSel at 0 and denies the page granted
            // earlier.
            SysUserRights.SysUserRightDelete(8);
            Assert.False(SysUserRights.SysUserRightHasRight(8, "report.aspx"));
            Assert.True(SysUserRights.SysUserRightGetListByUserID(8).Rows.Cast<DataRow>().All(r => (int)r["IsSel"] == 0));
        }

        [Fact]
        public void J13_ColumnWidths()
        {
            // Insert returns the new identity, and the next insert is expected to get the
            // following id.
            int id = UserColumnWidths.UserColumnWidthInsert(1, 2, 3, 120);
            Assert.True(id > 0);
            Assert.Equal(id, UserColumnWidths.UserColumnWidthInsert(1, 2, 4, 60) - 1);
            UserColumnWidths.UserColumnWidthUpdate(1, 2, 3, 150);
            // The getter takes its keys in another order: (2, 3, 1) finds the row inserted as (1,
            // 2, 3, …).
            Assert.Equal(150, UserColumnWidths.UserColumnWidthGetByUserID(2, 3, 1).Width);

            // UpdateWidth acts as an upsert: the first call creates the row for column 5 and the
            // second updates that same row, keeping its ID.
            UserColumnWidths.UserColumnWidthUpdateWidth(1, 2, 5, 80);
            UserColumnWidthObject saved = UserColumnWidths.UserColumnWidthGetByUserID(2, 5, 1);
            Assert.Equal(80, saved.Width);
            UserColumnWidths.UserColumnWidthUpdateWidth(1, 2, 5, 90);
            UserColumnWidthObject again = UserColumnWidths.UserColumnWidthGetByUserID(2, 5, 1);
            Assert.Equal(saved.ID, again.ID);
            Assert.Equal(90, again.Width);
            Assert.Null(UserColumnWidths.UserColumnWidthGetByUserID(2, 5, 9));
        }

        [Fact]
        public void J27_AccessDatabaseClass()
        {
            // Open and Close toggle both the State flag and the underlying connection's state.
            DAL.CommonDB db = new DAL.CommonDB(Folder);
            db.Open();
            Assert.True(db.State);
            Assert.Equal(ConnectionState.Open, db.conn.State);
            db.Close();
            Assert.False(db.State);

            // GetIdentValue is expected to give 1 on the empty table and 5 once rows 1 to 5 exist.
            Assert.Equal(1, db.GetIdentValue(OleDbHelper.CONN_STRING, null, "ArticleInfo"));
            db.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, "Insert Into ArticleType (ArticleTypeName) Values ('新闻')");
            OleDbParameter[] cached = { new OleDbParameter("@ArticleTypeID", OleDbType.Integer), new OleDbParameter("@ArticleTitle", OleDbType.VarChar), new OleDbParameter("@AddDate", OleDbType.Date) };
            db.CacheParameters("article", cached);
            string insert = "Insert Into ArticleInfo (ArticleTypeID,ArticleTitle,AddDate) Values (@ArticleTypeID,@ArticleTitle,@AddDate)";
            for (int i = 1; i <= 5; i++)
            {
                // Each fetch returns fresh copies of the cached array, so filling them in the loop
                // leaves the originals' values null. Dates count down: i = 1 gives January 5 and i
                // = 5 gives January 1.
                OleDbParameter[] p = db.GetCachedParameters("article");
                Assert.NotSame(cached[0], p[0]);
                db.SetIntParaValue(ref p[0], 1);
                db.SetStrParaValue(ref p[1], "标题" + i);
                db.SetParaValue(p[2], new DateTime(2024, 1, 6 - i));
                db.ExecuteNonQuery(db.conn, CommandType.Text, insert, p);
            }
            Assert.Null(cached[0].Value);
            Assert.Null(db.GetCachedParameters("none"));

            // The instance form reports errors through the out string, which is "" on success and
            // starts with "出现错误：" on failure, and returns a null table. The static form returns
            // null without a message.
            DataTable all = db.GetTabBySQL("Select * From ArticleInfo Order By ArticleID", out string error);
            Assert.Equal("", error);
            Assert.Equal(5, all.Rows.Count);
            Assert.Equal(5, DAL.CommonDB.GetTabBySQL("Select * From ArticleInfo").Rows.Count);
            Assert.Null(db.GetTabBySQL("Select * From NoTable", out error));
            Assert.StartsWith("出现错误：", error);
            Assert.Null(DAL.CommonDB.GetTabBySQL("Select * From NoTable"));

            int rowCount;
            // Arguments are page index, page size, a flag and a keyword. Page 1 of size 2 yields
            // titles 1 and 2, and page 2 yields titles 3 and 4. Keyword "4" matches one row, which
            // carries ArticleTypeName from the joined type row with id 1.
            DataTable page = db.NewsGetList(out rowCount, 1, 2, 1, "");
            Assert.Equal(5, rowCount);
            Assert.Equal(new[] { "标题1", "标题2" }, page.Rows.Cast<DataRow>().Select(r => (string)r["ArticleTitle"]).ToArray());
            page = db.NewsGetList(out rowCount, 2, 2, 0, "");
            Assert.Equal(new[] { "标题3", "标题4" }, page.Rows.Cast<DataRow>().Select(r => (string)r["ArticleTitle"]).ToArray());
            page = db.NewsGetList(out rowCount, 1, 10, 1, "4");
            Assert.Equal(1, rowCount);
            Assert.Equal("新闻", page.Rows[0]["ArticleTypeName"]);

            using (OleDbDataReader dr = db.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, "Select ArticleTitle From ArticleInfo Where ArticleID=@ID", new OleDbParameter("@ID", 2)))
            {
                Assert.True(dr.Read());
                Assert.Equal("标题2", dr.GetString(0));
            }
            Assert.Equal(5, db.ExecuteScalar(OleDbHelper.CONN_STRING, CommandType.Text, "Select Count(*) From ArticleInfo"));
            Assert.Equal(5, db.GetIdentValue(OleDbHelper.CONN_STRING, null, "ArticleInfo"));
            // Table lookup ignores case, so "articleinfo" matches, but it needs the whole name, so
            // "Article" does not.
            Assert.True(DAL.CommonDB.TableIsExists(OleDbHelper.CONN_STRING, "articleinfo"));
            Assert.False(DAL.CommonDB.TableIsExists(OleDbHelper.CONN_STRING, "Article"));

            using (OleDbConnection conn = new OleDbConnection(OleDbHelper.CONN_STRING))
            {
                conn.Open();
                OleDbTransaction trans = conn.BeginTransaction();
                // The update reports 5 rows but is rolled back; only the committed delete
                // persists, leaving 4 articles.
                Assert.Equal(5, db.ExecuteNonQuery(trans, CommandType.Text, "Update ArticleInfo Set ArticleTypeID=2", null));
                trans.Rollback();
                trans = conn.BeginTransaction();
                db.ExecuteNonQuery(trans, CommandType.Text, "Delete From ArticleInfo Where ArticleID=1", null);
                trans.Commit();
            }
            Assert.Equal(4, db.NewsGetList(out rowCount, 1, 10, 1, "").Rows.Count);
        }

        [Fact]
        public void AccessValueConversions()
        {
            DAL.CommonDB db = new DAL.CommonDB(Folder);
            OleDbParameter p = new OleDbParameter("@x", OleDbType.Integer);
            // The setters treat -1, null, -1.0 and DateTime.MinValue as no value and store DBNull,
            // while an empty string is kept as "".
            db.SetIntParaValue(ref p, -1);
            Assert.Equal(DBNull.Value, p.Value);
            db.SetStrParaValue(ref p, null);
            Assert.Equal(DBNull.Value, p.Value);
            db.SetStrParaValue(ref p, "");
            Assert.Equal("", p.Value);
            db.SetParaValue(p, -1.0);
            Assert.Equal(DBNull.Value, p.Value);
            db.SetParaValue(p, DateTime.MinValue);
            Assert.Equal(DBNull.Value, p.Value);
            db.SetParaValue(p, 7);
            Assert.Equal(7, p.Value);

            // The getters reverse that mapping: DBNull becomes -1, -1m, DateTime.MinValue or an
            // empty string, and other values are converted, as "12" becomes 12.
            Assert.Equal(-1, db.GetIntFieldValue(DBNull.Value));
            Assert.Equal(12, db.GetIntFieldValue("12"));
            Assert.Equal(-1, db.GetDoubleFieldValue(DBNull.Value));
            Assert.Equal(-1m, db.GetDecFieldValue(DBNull.Value));
            Assert.Equal(2.5m, db.GetDecFieldValue(2.5m));
            Assert.Equal(DateTime.MinValue, db.GetDateTimeFieldValue(DBNull.Value));
            Assert.Equal(string.Empty, db.GetStrFieldValue(DBNull.Value));
            // The first argument selects the conversion: 2 yields an int, 1 a string, and an
            // unknown code such as 9 yields null.
            Assert.Equal(3, db.GetFieldValue(2, "3"));
            Assert.Equal("3", db.GetFieldValue(1, 3));
            Assert.Null(db.GetFieldValue(9, 3));
        }
    }
}
