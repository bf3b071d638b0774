/*
 * Wraps a SQL Server Compact file under the program folder. When the file is missing, the
 * constructor builds it from the schema script and a default skin; after that, every method opens
 * its own short-lived connection. Reads come back as a DataTable, a single value or a presence
 * check. Writes go through Run, which turns any exception into false. CreateDB calls Execute
 * directly, so script errors propagate and the half-made file is removed. Image and colour
 * parameters map null to database NULL.
 */
using System;
using System.Data;
using System.Data.SqlServerCe;
using System.IO;

namespace Interview
{
    /// <summary>
    /// SQL Server Compact 数据访问（程序目录 DB\SyvoNia.sdf）
    /// </summary>
    public class PublicCompactDB
    {
        /// <summary>
        /// 数据库目录
        /// </summary>
        private static readonly string _DBFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "DB");
        /// <summary>
        /// All three paths are fixed when the class is first used, and they follow the application
        /// base directory, not the current working directory.
        /// </summary>
        private static readonly string _DBFile = Path.Combine(_DBFolder, "SyvoNia.sdf");
        private static readonly string _ConnectionString = "Data Source=" + _DBFile;

        /// <summary>
        /// 数据库不存在时由 DB\SyvoNia.sql 创建
        /// </summary>
        public PublicCompactDB()
        {
            // Only the file's existence is checked, so an existing file is used as it is.
            if (!File.Exists(_DBFile))
                CreateDB();
        }

        #region 创建数据库
        /// <summary>
        /// 建库，执行建表脚本，存入默认皮肤（SID 1）
        /// </summary>
        private void CreateDB()
        {
            try
            {
                using (SqlCeEngine engine = new SqlCeEngine(_ConnectionString))
                {
                    // CreateDatabase makes the empty .sdf file before any statement runs, which is
                    // why the catch below may find a file to delete.
                    engine.CreateDatabase();
                }
                // One statement per ';', since SQL Server Compact runs a single statement at a time.
                foreach (string sql in File.ReadAllText(Path.Combine(_DBFolder, "SyvoNia.sql")).Split(';'))
                {
                    // Blank pieces, such as the text after the last ';', are skipped; Execute is
                    // used rather than Run so a failing statement throws and aborts the build.
                    if (sql.Trim() != "")
                        Execute(sql);
                }
                // The one image file fills all eight picture slots of skin 1, together with fixed
                // theme and text colours.
                byte[] skin = File.ReadAllBytes(Path.Combine(_DBFolder, "Skin.png"));
                // SetSkin reports failure as false rather than throwing, so it is turned into an
                // exception here to reach the cleanup below.
                if (!SetSkin("1", skin, skin, skin, skin, skin, skin, skin, skin, "#FF5A8FC8", "#FF000000"))
                    throw new InvalidOperationException("默认皮肤未能存入");
            }
            catch (Exception)
            {
                // A half-built database would never be built again, so it goes.
                if (File.Exists(_DBFile))
                    File.Delete(_DBFile);
                // The bare throw keeps the original exception, so a missing SyvoNia.sql reaches
                // the caller as FileNotFoundException.
                throw;
            }
        }
        #endregion

        #region 查询
        /// <summary>
        /// 查询表
        /// </summary>
        public DataTable GetTable(string sql)
        {
            // The adapter opens and closes the connection itself during Fill, so no Open call is
            // needed; the query text runs as given.
            using (SqlCeConnection conn = new SqlCeConnection(_ConnectionString))
            using (SqlCeDataAdapter da = new SqlCeDataAdapter(sql, conn))
            {
                DataTable dt = new DataTable();
                da.Fill(dt);
                return dt;
            }
        }

        /// <summary>
        /// 第一行第一列的文本，无行或为NULL时返回null
        /// </summary>
        public string GetOne(string sql)
        {
            object one = Scalar(sql);
            // ExecuteScalar gives null when there is no row and DBNull when the first column is
            // NULL; both become null here, so the caller cannot tell the two apart.
            if (one == null || one == DBNull.Value)
                return null;
            return one.ToString();
        }

        /// <summary>
        /// 是否有数据返回
        /// </summary>
        public bool GetDataCheck(string sql)
        {
            // Only a missing row counts as no data: a row whose first column is NULL yields
            // DBNull, which is not null, so this still returns true.
            return Scalar(sql) != null;
        }

        /// <summary>
        /// The connection is closed on return, after the scalar value is already in hand.
        /// </summary>
        private object Scalar(string sql)
        {
            using (SqlCeConnection conn = new SqlCeConnection(_ConnectionString))
            {
                conn.Open();
                using (SqlCeCommand cmd = new SqlCeCommand(sql, conn))
                {
                    return cmd.ExecuteScalar();
                }
            }
        }
        #endregion

        #region 执行
        /// <summary>
        /// 执行语句，返回是否执行成功
        /// </summary>
        public bool GetState(string sql)
        {
            // Any exception, from bad SQL to a locked file, becomes false, and the exception
            // itself is lost.
            return Run(sql);
        }

        /// <summary>
        /// 执行带图片参数的语句（bytes 为 null 时存 NULL），返回是否执行成功
        /// </summary>
        public bool GetState(string sql, string name, byte[] bytes)
        {
            // The statement text must use the same parameter name as name; null bytes store NULL.
            return Run(sql, Image(name, bytes));
        }

        /// <summary>
        /// 添加皮肤
        /// </summary>
        public bool SetSkin(string SID, byte[] SbackgroundThumbnail, byte[] SbackgroundRight, byte[] SbackgroundCentre, byte[] SbackgroundLeft, byte[] SbackgroundWebBack, byte[] SbackgroundWebGoForward, byte[] SbackgroundWebPrincipalSheet, byte[] SbackgroundWebFavorite, string SbackgroundThemeColour, string STextColour)
        {
            // int.Parse runs before Run's try block, so a non-numeric SID throws FormatException
            // to the caller instead of returning false.
            SqlCeParameter sid = new SqlCeParameter("@SID", SqlDbType.Int);
            sid.Value = int.Parse(SID);
            SqlCeParameter themeColour = new SqlCeParameter("@SbackgroundThemeColour", SqlDbType.NVarChar);
            // A null colour is stored as NULL, the same way Image treats a null picture.
            themeColour.Value = (object)SbackgroundThemeColour ?? DBNull.Value;
            SqlCeParameter textColour = new SqlCeParameter("@STextColour", SqlDbType.NVarChar);
            textColour.Value = (object)STextColour ?? DBNull.Value;
            // The eleven values are passed in the order of the column list: SID, the eight
            // pictures, then the two colours.
            return Run(@"INSERT INTO Skin (SID, SbackgroundThumbnail, SbackgroundRight, SbackgroundCentre, SbackgroundLeft, SbackgroundWebBack, SbackgroundWebGoForward, SbackgroundWebPrincipalSheet, SbackgroundWebFavorite, SbackgroundThemeColour, STextColour) VALUES (@SID, @SbackgroundThumbnail, @SbackgroundRight, @SbackgroundCentre, @SbackgroundLeft, @SbackgroundWebBack, @SbackgroundWebGoForward, @SbackgroundWebPrincipalSheet, @SbackgroundWebFavorite, @SbackgroundThemeColour, @STextColour)",
                sid,
                Image("@SbackgroundThumbnail", SbackgroundThumbnail),
                Image("@SbackgroundRight", SbackgroundRight),
                Image("@SbackgroundCentre", SbackgroundCentre),
                Image("@SbackgroundLeft", SbackgroundLeft),
                Image("@SbackgroundWebBack", SbackgroundWebBack),
                Image("@SbackgroundWebGoForward", SbackgroundWebGoForward),
                Image("@SbackgroundWebPrincipalSheet", SbackgroundWebPrincipalSheet),
                Image("@SbackgroundWebFavorite", SbackgroundWebFavorite),
                themeColour,
                textColour);
        }

        private static SqlCeParameter Image(string name, byte[] bytes)
        {
            // Image type sends the bytes as binary. DBNull is used because a plain null value
            // would leave the parameter unset rather than NULL.
            SqlCeParameter image = new SqlCeParameter(name, SqlDbType.Image);
            image.Value = (object)bytes ?? DBNull.Value;
            return image;
        }

        /// <summary>
        /// Callers learn only success or failure; the params array lets plain statements pass no
        /// parameters.
        /// </summary>
        private bool Run(string sql, params SqlCeParameter[] parameters)
        {
            try
            {
                Execute(sql, parameters);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Each call opens and disposes its own connection, so separate calls are not grouped in
        /// one transaction; an empty parameters array adds nothing.
        /// </summary>
        private void Execute(string sql, params SqlCeParameter[] parameters)
        {
            using (SqlCeConnection conn = new SqlCeConnection(_ConnectionString))
            {
                conn.Open();
                using (SqlCeCommand cmd = new SqlCeCommand(sql, conn))
                {
                    foreach (SqlCeParameter parameter in parameters)
                        cmd.Parameters.Add(parameter);
                    cmd.ExecuteNonQuery();
                }
            }
        }
        #endregion
    }
}
