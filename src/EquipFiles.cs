/*
 * Stores and reads equipment file records in the EquipFile table through OleDbHelper. A single
 * record comes back as an EquipFileObject, and a list for one piece of equipment comes back as a
 * DataTable joined to UserInfo for the user's name. EquipFileAdd and EquipFileEdit fill their
 * parameters by reflection. Each parameter name, without its '@', must match a readable property
 * of EquipFileObject, and the parameter's OleDbType decides how that property's value is
 * converted.
 */
using System;
using System.Data;
using System.Data.OleDb;

using IxsaZo.Portal.BizEntities;
using IxsaZo.Portal.Facilities;

namespace IxsaZo.Portal.DAC
{
	public class EquipFiles
	{	
		/// <summary>
		/// 根据FileID获取EquipFileObject对象
		/// </summary>
		/// <param name="FileID"></param>
		public static EquipFileObject EquipFileGetByFileID(int FileID)
		{
			// Stays null when no file has this FileID; otherwise the first matching row is mapped.
			EquipFileObject re = null;

			string sql = "Select * From EquipFile Where FileID=@FileID ";
			OleDbParameter[] cmdParms =
				{
					new OleDbParameter("@FileID",OleDbType.Integer),
				};

			cmdParms[0].Value = FileID;
            using (OleDbDataReader dr = OleDbHelper.ExecuteReader(OleDbHelper.CONN_STRING, CommandType.Text, sql, cmdParms))
			{
			if (dr.Read())
				re = new EquipFileObject(dr);
			}
			return re;
		} 

		/// <summary>
		/// 按设备获取文件列表
		/// </summary>
		/// <param name="EquipID"></param>
		public static DataTable EquipFileGetListByEquipID(int EquipID)
		{
            // The left join keeps files whose UserID has no UserInfo row, and their UserName comes
            // back null. FileContent is not among these columns; EquipFileGetByFileID selects
            // every column of one file.
            string sql = @"Select A.FileID,A.FileTitle,A.UserID,B.UserName,A.AddDate,A.Remark From EquipFile A
                                Left Join UserInfo B On (A.UserID=B.UserID) Where A.EquipID=@EquipID ";
            OleDbParameter[] cmdParms =
				{
					new OleDbParameter("@EquipID",OleDbType.Integer),
				};
            
            cmdParms[0].Value = EquipID;
            DataSet ds = OleDbHelper.ExecuteDataset(OleDbHelper.CONN_STRING, CommandType.Text, sql, cmdParms);
            DataTable dt = ds.Tables[0];
            return dt;
		}
        
		/// <summary>
		/// 创建一条新的记录。
		/// </summary>
		/// <param name="pio"></param>
		public static int EquipFileAdd(EquipFileObject pio)
		{
            // FileID is not supplied, so its value is left to the database.
            string sql = @"INSERT INTO EquipFile(EquipID ,FileTitle ,FileContent ,UserID ,AddDate ,Remark)
                              VALUES(@EquipID ,@FileTitle ,@FileContent ,@UserID ,@AddDate ,@Remark);";
            // OleDb binds by position, so this order must match the VALUES list. The names must
            // also match property names for the reflection loop below.
            OleDbParameter[] p = {
				new OleDbParameter("@EquipID",OleDbType.Integer),
				new OleDbParameter("@FileTitle",OleDbType.VarChar),
				new OleDbParameter("@FileContent",OleDbType.VarChar),
				new OleDbParameter("@UserID",OleDbType.Integer),
				new OleDbParameter("@AddDate",OleDbType.Date),
				new OleDbParameter("@Remark",OleDbType.VarChar)
				};
			for (int i = 0; i < p.Length; i++)
			{
				string ParameterName = p[i].ParameterName;
				string Name = ParameterName.Replace("@","");
				OleDbType type = p[i].OleDbType;
				// For "@FileTitle" the name becomes "FileTitle" and pio.FileTitle is read. A
				// parameter with no matching property makes GetProperty return null, so the
				// GetValue call throws.
				object value = pio.GetType().GetProperty(Name).GetValue(pio,null);
				// Only these four types get a value. The six parameters above use VarChar, Integer
				// and Date, so all of them are covered.
				switch (type)
				{
					// A null property value throws here, because ToString is called on it.
					case OleDbType.VarChar : p[i].Value = value.ToString(); break;
					case OleDbType.Integer : p[i].Value = SafeConvert.ToInt32(value); break; 
					case OleDbType.Decimal : p[i].Value = SafeConvert.ToDecimal(value);break;
					case OleDbType.Date : 
						DateTime Dvalue = SafeConvert.ToDateTime(value);
						// DateTime.MinValue is written as database NULL; any other date is written
						// as it is.
						if (Dvalue == DateTime.MinValue)
						{
							p[i].Value = DBNull.Value;
						}
						else
						{
						    p[i].Value = Dvalue;
						}
						break;
				}		
			}
          
            int re = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, p);   
            return re;
		}

		/// <summary>
		///  更新一条记录。
		/// </summary>
		/// <param name="pio"></param>
		public static int EquipFileEdit(EquipFileObject pio)
		{
            // Only Remark changes. Title, content, user and date keep the values they were
            // inserted with.
            string sql = @"Update EquipFile Set Remark =@Remark Where FileID= @FileID;";
            // Remark comes before FileID to match the SQL, since parameters bind by position.
            OleDbParameter[] p = {
				new OleDbParameter("@Remark",OleDbType.VarChar),
				new OleDbParameter("@FileID",OleDbType.Integer)
				};
			for (int i = 0; i < p.Length; i++)
			{
				string ParameterName = p[i].ParameterName;
				string Name = ParameterName.Replace("@","");
				OleDbType type = p[i].OleDbType;
				object value = pio.GetType().GetProperty(Name).GetValue(pio,null);
				switch (type)
				{
					case OleDbType.VarChar : p[i].Value = value.ToString(); break;
					case OleDbType.Integer : p[i].Value = SafeConvert.ToInt32(value); break; 
					case OleDbType.Decimal : p[i].Value = SafeConvert.ToDecimal(value);break;
					case OleDbType.Date : 
						DateTime Dvalue = SafeConvert.ToDateTime(value);
						if (Dvalue == DateTime.MinValue)
						{
							p[i].Value = DBNull.Value;
						}
						else
						{
						    p[i].Value = Dvalue;
						}
						break;
				}		
			}
          
            int re = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, p); 
            return re;
		}
 
		/// <summary>
		/// 删除一条记录
		/// </summary>
		/// <param name="FileID"></param>
		public static int EquipFileDelete(int FileID)
		{
			string sql = "Delete From EquipFile Where FileID = @FileID;";
            OleDbParameter[] cmdParms =
				{
					new OleDbParameter("@FileID",OleDbType.Integer),
				};

            cmdParms[0].Value = FileID;
            // Returns whatever ExecuteNonQuery reports for this delete.
            int re = OleDbHelper.ExecuteNonQuery(OleDbHelper.CONN_STRING, CommandType.Text, sql, cmdParms);
            return re;
		}

    }
}
