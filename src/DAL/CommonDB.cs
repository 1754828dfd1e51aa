/*
 * Wraps OLE DB access to an Access database file. An instance builds a connection string for
 * ScSale.mdb in a given folder and keeps one connection, which Open, Close and the instance
 * GetTabBySQL share. The static GetTabBySQL and the Execute helpers that take a connection string
 * create their own connection for each call. PrepareCommand is the common step: it opens the
 * connection, attaches any transaction and loads the parameters. The converters map -1, null or
 * DateTime.MinValue to database NULL and back.
 */
using System;
using System.Collections;
using System.Data;
using System.Data.OleDb;
using IxsaZo.Portal.Facilities;

namespace DAL
{ /// <summary>
/// 数据库基础类
/// </summary>

    public class CommonDB
    {
        /// <summary>
        /// Created once in the constructor and reused by Open, Close and the instance GetTabBySQL;
        /// the static methods never touch it.
        /// </summary>
        public OleDbConnection conn;//数据库连接

        /// <summary>
        /// Template whose {0} receives the folder given to the constructor, so the file name
        /// ScSale.mdb is fixed and only its directory varies.
        /// </summary>
        public string CONN_STRING = @"Provider=Microsoft.Jet.OLEDB.4.0;Data Source={0}\ScSale.mdb;Persist Security Info=True;Jet OLEDB:Database Password=Chinese";
        /// <summary>
        /// Changed only by Open and Close, so it reflects the last of those calls, not the live
        /// state of conn.
        /// </summary>
        public bool State = false;//数据库连接状态
        /// <summary>
        /// 数据库类
        /// </summary>
        /// <param name="DBPath">数据库文件路径</param>
        public CommonDB(string DBPath)
        {
            CONN_STRING = CONN_STRING.Replace("Chinese", "YOUR_DB_PASSWORD");
            string strDBPath = DBPath;
            // The path is lower-cased before it is placed into the template; Windows paths are
            // case-insensitive, so the same file is opened.
            strDBPath = strDBPath.ToLower();
            CONN_STRING = string.Format(CONN_STRING, strDBPath);
            conn = new OleDbConnection(CONN_STRING);
        }

        //连接数据库
        public void Open()
        {
            // Open is optional for GetTabBySQL, because DataAdapter.Fill opens a closed connection
            // itself and closes it again afterwards.
            conn.Open();
            State = true;
        }

        //关闭数据连接
        public void Close()
        {
            conn.Close();
            State = false;
        }

        /// <summary>
                /// 执行SQL语句得到数据集
                /// </summary>
                /// <param name="StrSQL">SQL语句</param>
                /// <param name="ErrorMsg">错误消息</param>
        public DataTable GetTabBySQL(string StrSQL, out string ErrorMsg)
        {
            // Cleared first so that the caller sees an empty message on success and a prefixed
            // exception message on failure.
            ErrorMsg = "";
            try
            {
                OleDbDataAdapter DataAdapter = new OleDbDataAdapter();
                DataAdapter.SelectCommand = new OleDbCommand();
                DataSet ds = new DataSet();
                DataAdapter.SelectCommand.Connection = conn; //绑定连接
                DataAdapter.SelectCommand.CommandText = StrSQL; //填充数据集
                DataAdapter.SelectCommand.CommandType = CommandType.Text;
                // Fill names the loaded table "thisTab", which is then read back out of the local
                // DataSet; any exception makes the method return null instead.
                DataAdapter.Fill(ds, "thisTab");
                return ds.Tables["thisTab"];
            }
            catch (Exception ex)
            {
                ErrorMsg = "出现错误：" + ex.Message;
                return null;
            }
            finally
            {

            }
        }

        /// <summary>
        /// 执行SQL语句得到数据集
        /// </summary>
        public static DataTable GetTabBySQL(string StrSQL)
        {
            
            try
            {
                OleDbDataAdapter DataAdapter = new OleDbDataAdapter();
                DataAdapter.SelectCommand = new OleDbCommand();
                DataSet ds = new DataSet();
               
                // Uses a fresh connection built from OleDbHelper.CONN_STRING rather than the
                // instance connection, which is why this overload can be static; Fill opens and
                // closes that connection around the query.
                DataAdapter.SelectCommand.Connection = new OleDbConnection(OleDbHelper.CONN_STRING); //绑定连接
                DataAdapter.SelectCommand.CommandText = StrSQL; //填充数据集
                DataAdapter.SelectCommand.CommandType = CommandType.Text;
                DataAdapter.Fill(ds, "thisTab");
                return ds.Tables["thisTab"];

            }
            catch (Exception ex)
            {
                string   ErrorMsg = "出现错误：" + ex.Message;
                return null;
            }
            finally
            {

            }
        }

        /// <summary>
        /// 新闻获得列表
        /// </summary>
        /// <param name="rowCount">记录数</param>
        /// <param name="pageNo">当前页</param>
        /// <param name="pageSize">每页大小</param>
        /// <param name="ArticleTypeID">新闻类别编号</param>
        public DataTable NewsGetList(out int rowCount, int pageNo, int pageSize, int ArticleTypeID, string Key)
        {
            // Number of rows to skip. For example, pageNo 3 with pageSize 10 gives 20, so the
            // query takes the top 10 rows whose IDs are not among the first 20 in the same order.
            int pageStart = (pageNo - 1) * (pageSize);

            string strWhere = "";

            // The {0} appears twice and is filled with the same filter, so the subquery that picks
            // the rows to skip uses exactly the same conditions and ordering as the outer query.
            // "2>1" is always true, which lets every filter begin with "And".
            String strSql = @"select top @PageSize A.ArticleID,A.ArticleTitle,B.ArticleTypeName from ArticleInfo A ,ArticleType B 
                        where A.ArticleID not in (select top @pageStart ArticleID From ArticleInfo A
                        Where 2>1 {0} Order By AddDate Desc,ArticleID Desc) And A.ArticleTypeID=B.ArticleTypeID {0} Order By AddDate Desc,A.ArticleID Desc ";

            // On the first page nothing is skipped, so the NOT IN subquery is left out entirely.
            if (pageStart == 0)
            {

                strSql = @"select top @PageSize A.ArticleID,A.ArticleTitle,B.ArticleTypeName from ArticleInfo A ,ArticleType B 
                        where A.ArticleTypeID=B.ArticleTypeID {0} Order By AddDate Desc,A.ArticleID Desc ";
            }

            // The page size and offset are spliced into the text as numbers, because TOP needs a
            // literal value here rather than a parameter.
            strSql = strSql.Replace("@PageSize", pageSize.ToString());
            strSql = strSql.Replace("@pageStart", pageStart.ToString());
            if (ArticleTypeID > 0)
            {
                strWhere += string.Format(@" And (A.ArticleTypeID = {0}) ", ArticleTypeID);
            }

            // An empty Key adds no title filter. A null Key passes this test and becomes "like
            // '%%'", which matches every non-null title. Single quotes are doubled so that the key
            // stays inside the string literal.
            if (Key != "")
            {
                strWhere += string.Format(@" And ( ArticleTitle like '%{0}%' ) ", (Key ?? "").Replace("'", "''"));
            }
            strSql = string.Format(strSql, strWhere);

            string ErrorMsg = "";
            DataTable ScrollTab = GetTabBySQL(strSql, out ErrorMsg);

            //记录数
            strSql = @"Select Count(*) As iCount from ArticleInfo A Where 2>1 {0} ";
            // The count reuses the same filter without TOP or paging, so rowCount is the total
            // number of matches across all pages.
            strSql = string.Format(strSql, strWhere);
            DataTable RowCountTab = GetTabBySQL(strSql, out ErrorMsg);
            rowCount = int.Parse(RowCountTab.Rows[0]["iCount"].ToString());

            return ScrollTab;
        }


        #region 底层数据读取
        //
        // 存储过程参数的缓冲参数Hashtable
        //
        private static Hashtable parmCache = Hashtable.Synchronized(new Hashtable());

        //
        // 返回缓冲参数
        //
        public OleDbParameter[] GetCachedParameters(string cacheKey)
        {
            // Returns null when nothing has been cached under the key.
            OleDbParameter[] cmdParms = (OleDbParameter[])parmCache[cacheKey];

            if (cmdParms == null)
                return null;

            OleDbParameter[] clonedParms = new OleDbParameter[cmdParms.Length];

            // Each parameter is cloned so that callers can set values on their copy without
            // changing the cached template or another caller's copy.
            for (int i = 0, j = cmdParms.Length; i < j; i++)
                clonedParms[i] = (OleDbParameter)((ICloneable)cmdParms[i]).Clone();

            return clonedParms;
        }

        //
        // 缓冲参数
        //
        public void CacheParameters(string cacheKey, params OleDbParameter[] cmdParms)
        {
            // Stores the array reference itself; a later call with the same key replaces the
            // earlier entry.
            parmCache[cacheKey] = cmdParms;
        }

        //
        // 准备执行命令
        //
        private static void PrepareCommand(OleDbCommand cmd, OleDbConnection conn, OleDbTransaction trans, CommandType cmdType, string cmdText, OleDbParameter[] cmdParms)
        {
            // An already open connection is reused as is. This lets the connection and transaction
            // overloads run several commands on one open connection.
            if (conn.State != ConnectionState.Open)
                conn.Open();

            cmd.Connection = conn;
            cmd.CommandText = cmdText;

            // Set only when one is supplied; the connection-string overloads always pass null.
            if (trans != null)
                cmd.Transaction = trans;

            cmd.CommandType = cmdType;

            // A null array, which is what a caller gets with no params arguments, adds nothing.
            if (cmdParms != null)
            {
                foreach (OleDbParameter parm in cmdParms)
                    cmd.Parameters.Add(parm);
            }
        }
        /// <summary>
        /// 执行查询
        /// </summary>
        public OleDbDataReader ExecuteReader(string connString, CommandType cmdType, string cmdText, params OleDbParameter[] cmdParms)
        {

            OleDbCommand cmd = new OleDbCommand();
            OleDbConnection conn = new OleDbConnection(connString);
            // 提纲挈领我们可以一句话来，使用强制使用连接类关联当前的DataReader，所以在数据读取器DataReader的对象销毁的时候，将关联的连接进行销毁。
            try
            {

                PrepareCommand(cmd, conn, null, cmdType, cmdText, cmdParms);
                // CloseConnection ties the connection's lifetime to the reader, so the caller must
                // close or dispose the reader to release it.
                OleDbDataReader rdr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                // The parameters are detached from the command so that the same OleDbParameter
                // objects can be added to another command; a parameter may belong to only one
                // collection at a time.
                cmd.Parameters.Clear();
                return rdr;

            }
            catch
            {
               
                // The reader never reached the caller, so the connection is closed here before the
                // exception is rethrown.
                conn.Close();
                throw;
            }
        }

        /// <summary>
        /// 执行语句并返回受影响的行数
        /// </summary>
        public int ExecuteNonQuery(string connString, CommandType cmdType, string cmdText, params OleDbParameter[] cmdParms)
        {
            OleDbCommand cmd = new OleDbCommand();

            // The connection lives only for this one statement and is disposed even if
            // ExecuteNonQuery throws.
            using (OleDbConnection conn = new OleDbConnection(connString))
            {

                PrepareCommand(cmd, conn, null, cmdType, cmdText, cmdParms);
                int val = cmd.ExecuteNonQuery();
                cmd.Parameters.Clear();
                return val;
            }
        }

        /// <summary>
        /// 检查表是否存在
        /// </summary>
        public static bool TableIsExists(string connString,string TableName)
        {
            bool Yes = false;
            OleDbConnection con = new OleDbConnection(connString);
            try
            {
                if (con.State != ConnectionState.Open)
                    con.Open();
                // The restriction array holds catalog, schema, table name and table type, so only
                // user tables are listed, not views or system tables.
                DataTable TableList = con.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });

                if (TableList != null)
                {

                    //循环行
                    for (int i = 0; i < TableList.Rows.Count; i++)
                    {
                        string strTableName = TableList.Rows[i]["TABLE_NAME"].ToString();
                        // Comparison ignores case, so "equipinfo" matches "EquipInfo". The loop
                        // keeps scanning after a match, but the result is the same.
                        if (strTableName.ToLower().Equals(TableName.ToLower()))
                        {
                            Yes = true;
                        }
                    }
                }
            }
            finally
            {
                if (con != null) con.Dispose();
            }
            return Yes;
        }


        /// <summary>
        /// 执行存储过程或者脚本
        /// </summary>
        public int ExecuteNonQuery(OleDbConnection conn, CommandType cmdType, string cmdText, params OleDbParameter[] cmdParms)
        {

            // The caller owns conn. PrepareCommand opens it if it is closed and leaves it open
            // after the call.
            OleDbCommand cmd = new OleDbCommand();
            PrepareCommand(cmd, conn, null, cmdType, cmdText, cmdParms);
            int val = cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
            return val;
        }

        /// <summary>
        /// 在事务中保存数据
        /// </summary>
        public int ExecuteNonQuery(OleDbTransaction trans, CommandType cmdType, string cmdText, params OleDbParameter[] cmdParms)
        {
            OleDbCommand cmd = new OleDbCommand();
            // The command runs on the transaction's own connection; committing or rolling back is
            // left to the caller.
            PrepareCommand(cmd, trans.Connection, trans, cmdType, cmdText, cmdParms);
            int val = cmd.ExecuteNonQuery();
            cmd.Parameters.Clear();
            return val;
        }

        /// <summary>
        /// 获得最后一行
        /// </summary>
        public int GetIdentValue(string connString, OleDbTransaction trans, string TableName)
        {
            int RecordId = 0;
            // The table name is embedded as a quoted literal, with single quotes doubled.
            string sql = "SELECT IDENT_CURRENT('" + (TableName ?? "").Replace("'", "''") + "') ";
            OleDbCommand cmd = new OleDbCommand();
            OleDbConnection conn = new OleDbConnection(connString);
            // 提纲挈领我们可以一句话来，使用强制使用连接类关联当前的DataReader，所以在数据读取器DataReader的对象销毁的时候，将关联的连接进行销毁。
            try
            {

                PrepareCommand(cmd, conn, null, CommandType.Text, sql, null);
                OleDbDataReader dr = cmd.ExecuteReader(CommandBehavior.CloseConnection);
                if (dr.Read())
                {
                    // Returns 0 if the query yields no row; otherwise the first column is parsed
                    // through its string form.
                    RecordId = int.Parse(dr.GetValue(0).ToString());
                }
                cmd.Parameters.Clear();
                return RecordId;
                
            }
            catch
            {
                throw;
            }
            finally
            {
                // Closes the connection even when parsing throws; on the success path the
                // CloseConnection reader ties the connection's lifetime as well.
                conn.Close();
            }
        }

        #endregion  底层数据读取


        #region 数值设置

        public void SetIntParaValue(ref System.Data.OleDb.OleDbParameter Parm, int Value)
        {
            // -1 stands for "no value" and is written as database NULL; GetIntFieldValue turns
            // NULL back into -1.
            if (Value == -1)
            {
                Parm.Value = System.DBNull.Value;
            }
            else
            {
                Parm.Value = Value;
            }
        }

        public void SetStrParaValue(ref System.Data.OleDb.OleDbParameter Parm, string Value)
        {
            if (Value == null)
            {
                Parm.Value = System.DBNull.Value;
            }
            else
            {
                Parm.Value = Value;
            }
        }
        /// <summary>
        /// 没折扣值时默认为-1
        /// </summary>
        public void SetParaValue(System.Data.OleDb.OleDbParameter Parm, object Value)
        {
            System.Type dictType;
            // Values of other types, such as decimal or bool, match none of the branches below and
            // leave Parm.Value unchanged.
            if (Value == null)
            {
                Parm.Value = System.DBNull.Value;
            }
            else
            {
                dictType = Value.GetType();
                if (dictType.Name == "Int32" || dictType.Name == "Double")
                {
                    // Compares the text form. An Int32 -1 and a Double -1.0 both print as "-1" and
                    // become NULL, while -1.5 is kept.
                    if (Value.ToString() == "-1")
                    {
                        Parm.Value = System.DBNull.Value;
                    }
                    else
                    {
                        Parm.Value = Value;
                    }
                }
                if (dictType.Name == "String")
                {
                    if (Value == null)
                    {
                        Parm.Value = System.DBNull.Value;
                    }
                    else
                    {
                        Parm.Value = Value;
                    }
                }
                if (dictType.Name == "DateTime")
                {
                    // DateTime.MinValue is the "no date" marker and becomes NULL, matching
                    // GetDateTimeFieldValue's mapping of NULL to MinValue.
                    if (DateTime.Parse(Value.ToString()) == DateTime.MinValue)
                    {
                        Parm.Value = System.DBNull.Value;
                    }
                    else
                    {
                        Parm.Value = Value;
                    }
                }

            }
        }

        #endregion


        #region 数据库字段值转换数据实体类的属性值

        /// <summary>
        /// 返回 Int32 类型的值
        /// </summary>
        public int GetIntFieldValue(object Value)
        {
            // NULL maps to -1, so a genuine -1 stored in the column cannot be told apart from a
            // missing value. Other values are parsed from their string form.
            if (Value == System.DBNull.Value)
            {
                return -1;
            }
            else
            {
                return int.Parse(Value.ToString());
            }

        }
        /// <summary>
        /// 双精度型 没数据时 -1
        /// </summary>
        public double GetDoubleFieldValue(object Value)
        {
            if (Value == System.DBNull.Value)
            {
                return -1;
            }
            else
            {
                return double.Parse(Value.ToString());
            }

        }
        /// <summary>
        /// 小数点型 没数据时 -1
        /// </summary>
        public Decimal GetDecFieldValue(object Value)
        {
            if (Value == System.DBNull.Value)
            {
                return -1;
            }
            else
            {
                return decimal.Parse(Value.ToString());
            }

        }

        /// <summary>
        /// 
        /// 返回 DateTime 类型的值
        /// 
        /// </summary>
        public DateTime GetDateTimeFieldValue(object Value)
        {
            if (Value == System.DBNull.Value)
            {
                // NULL maps to DateTime.MinValue, which SetParaValue turns back into NULL when
                // writing.
                return DateTime.MinValue;
            }
            else
            {
                return DateTime.Parse(Value.ToString());
            }

        }

        /// <summary>
        /// 
        /// 返回 string 类型或者array[]或者其它类型的值
        /// 
        /// </summary>
        public string GetStrFieldValue(object Value)
        {
            if (Value == System.DBNull.Value)
            {
                return string.Empty;
            }
            else
            {
                return Value.ToString();
            }

        }

        /// <summary>
        /// Type code 1 yields a string and 2 an int; any other code yields null without reading
        /// Value.
        /// </summary>
        public object GetFieldValue(int FieldType, object Value)
        {
            switch (FieldType)
            {
                case 1:
                    return Value.ToString();
                case 2:
                    return int.Parse(Value.ToString());
                default:
                    return null;
            }
        }
        #endregion

        #region 杂项

        public int ExecuteScalar(string connString, System.Data.CommandType cmdType, string cmdText, params System.Data.OleDb.OleDbParameter[] cmdParms)
        {

            System.Data.OleDb.OleDbCommand cmd = new System.Data.OleDb.OleDbCommand();
            using (System.Data.OleDb.OleDbConnection conn = new System.Data.OleDb.OleDbConnection(connString))
            {
                PrepareCommand(cmd, conn, null, cmdType, cmdText, cmdParms);
                // The unboxing cast succeeds only if the first column of the first row is exactly
                // an Int32. A row-less result or any other type throws.
                int val = (int)cmd.ExecuteScalar();
                cmd.Parameters.Clear();
                return val;
            }
        }
        #endregion

    }
}
