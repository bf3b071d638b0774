/*
 * Builds SQL text for stored data and runs it through the PublicCompactDB field pdb. The data
 * covers visited sites and their categories, quick links, skins, window and toolbar settings, and
 * search engines. Queries return a DataTable from pdb.GetTable, changes go through pdb.GetState,
 * and single values come from pdb.GetOne. Text placed inside quoted SQL literals passes through
 * SqlText, while numeric IDs are formatted straight into the statement and logo bytes are bound as
 * the @WRLoGo parameter. Every public method rethrows any exception to its caller.
 */
using System;
using Interview;
using System.Data;
namespace Excavate
{
    public class LoadingDBData
    {
        /// <summary>
        /// Created with the instance and used by every method here, so all queries from one
        /// LoadingDBData go through the same PublicCompactDB object.
        /// </summary>
        PublicCompactDB pdb = new PublicCompactDB();
        /// <summary>
        /// Returns at most 15 records of category RTID, highest WRNum first. For RTID = 3 the
        /// statement ends with WHERE (RecordType.RTID = 3) ORDER BY WebsiteRecord.WRNum DESC. The
        /// inner join also drops records whose RTID has no RecordType row.
        /// </summary>
        public DataTable Get_HistoryList(int RTID)
        {
            try
            {
                return pdb.GetTable(string.Format("SELECT top 15  WebsiteRecord.WRLoGo, WebsiteRecord.WRTitle, WebsiteRecord.WRUrl FROM      RecordType INNER JOIN WebsiteRecord ON RecordType.RTID = WebsiteRecord.RTID WHERE   (RecordType.RTID = {0}) ORDER BY WebsiteRecord.WRNum DESC", RTID));

            }
            catch (Exception)
            {
                // throw; rethrows the original exception with its stack trace intact, as every
                // catch block in this class does.
                throw;
            }
        }
        /// <summary>
        /// 获得所有历史分类
        /// </summary>
        /// <returns></returns>
        public DataTable Get_HistoryType()
        {
            try
            {
                // Takes every column of every RecordType row, with no filter or order.
                return pdb.GetTable("SELECT   RecordType.* FROM      RecordType");
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 管理历史记录方法
        /// </summary>
        /// <param name="sqlType">Sql语句类型</param>
        /// <param name="RTID">分类</param>
        /// <param name="Url">网址</param>
        /// <param name="Title">网址标题</param>
        /// <param name="Logo">网址Logo</param>
        public void UrlUpdateInsertDelete(SqlType sqlType, int RTID, string Url, string Title, byte[] Logo)
        {
            try
            {
                // Only the 更新 case does any work; 查询, 插入, 删除 and any other value reach break and
                // leave the tables untouched.
                switch (sqlType)
                {
                    case SqlType.查询:
                        break;
                    case SqlType.更新:
                        // Looks up the record by category and URL together, so the same URL under
                        // two RTID values counts as two records.
                        string WRID = SelectHistoryOne(string.Format("SELECT   WRID FROM  WebsiteRecord WHERE   (RTID = '{0}' AND WRUrl='{1}')", RTID, SqlText(Url)));
                        // A non-null WRID means a match was found, and its visit count is raised
                        // instead of a second row being added.
                        if (WRID != null)
                        {
                            string count = SelectHistoryOne(string.Format("SELECT   WRNum FROM  WebsiteRecord WHERE WRID='{0}'", SqlText(WRID)));
                            // Writes back the stored WRNum plus one, so a stored 7 becomes 8. A
                            // null count converts to 0, so the count is then written as 1.
                            UpdateHistory(string.Format("UPDATE  WebsiteRecord SET  WRNum = '{0}' WHERE   (WRID = '{1}')", Convert.ToInt32(count) + 1, SqlText(WRID)));
                        }
                        else
                        {
                            // With a logo, the image is bound through the @WRLoGo parameter rather
                            // than formatted into the text. Without one, the WRLoGo column is left
                            // out of the INSERT, though the parameter name and the null array are
                            // still handed on.
                            if (Logo != null)
                                InsertHistory(string.Format("INSERT INTO WebsiteRecord  (WRTitle, WRUrl, RTID, WRLoGo) VALUES   ('{0}', '{1}', '{2}', @WRLoGo)", SqlText(Title), SqlText(Url), RTID), "@WRLoGo", Logo);
                            else
                                InsertHistory(string.Format("INSERT INTO WebsiteRecord  (WRTitle, WRUrl, RTID) VALUES   ('{0}', '{1}', '{2}')", SqlText(Title), SqlText(Url), RTID), "@WRLoGo", Logo);
                        }
                        break;
                    case SqlType.插入:
                        break;
                    case SqlType.删除:
                        break;
                    default:
                        break;
                }
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 增加快捷网址
        /// </summary>
        /// <param name="RTID">分类</param>
        /// <param name="Url">网址</param>
        /// <param name="Title">网址标题</param>
        /// <param name="Logo">网址Logo</param>
        public void InsertQuickWebsite(int RTID, string Url, string Title, byte[] Logo)
        {
            try
            {
                // Inserts the same row shape as the 更新 branch of UrlUpdateInsertDelete, but makes
                // no lookup first, so an existing URL under the same RTID is not checked for.
                if (Logo != null)
                    InsertHistory(string.Format("INSERT INTO WebsiteRecord  (WRTitle, WRUrl, RTID, WRLoGo) VALUES   ('{0}', '{1}', '{2}', @WRLoGo)", SqlText(Title), SqlText(Url), RTID), "@WRLoGo", Logo);
                else
                    InsertHistory(string.Format("INSERT INTO WebsiteRecord  (WRTitle, WRUrl, RTID) VALUES   ('{0}', '{1}', '{2}')", SqlText(Title), SqlText(Url), RTID), "@WRLoGo", Logo);
            }
            catch (Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// 获取快捷定位信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetQuickWebsite()
        {
            try
            {
                // Returns title and URL of the records whose RTID is 4, in no set order.
                return pdb.GetTable("SELECT WRTitle,WRUrl  FROM  WebsiteRecord where RTID=4");
            }
            catch (Exception)
            {
                throw;
            }
        }
        //Sql方法
        private bool SelectHistory(string sqlStr)
        {
            try
            {
                // Returns whatever pdb.GetDataCheck gives for the query.
                return pdb.GetDataCheck(sqlStr);
            }
            catch (Exception)
            {
                throw;
            }
        }
        private bool InsertHistory(string sqlStr, string LoGoName, byte[] LoGo)
        {
            try
            {
                // Sends the statement, with one named binary parameter, through pdb.GetState and
                // returns its result.
                return pdb.GetState(sqlStr, LoGoName, LoGo);
            }
            catch (Exception)
            {
                throw;
            }
        }
        private bool UpdateHistory(string sqlStr)
        {
            try
            {
                // Runs the statement through the one-argument pdb.GetState and returns its result.
                return pdb.GetState(sqlStr);
            }
            catch (Exception)
            {
                throw;
            }
        }
        private string SelectHistoryOne(string sqlStr)
        {
            try
            {
                // Returns the single value pdb.GetOne gives for the query; UrlUpdateInsertDelete
                // reads null here as no match.
                return pdb.GetOne(sqlStr);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 转义Sql字符串中的单引号
        /// </summary>
        private string SqlText(string value)
        {
            // Doubles each single quote so the value stays inside its quoted literal, so O'Neil
            // becomes O''Neil. Null stays null, and string.Format then writes it as an empty
            // string.
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// 检查是否存在记录，如果存在返回false不存在true
        /// </summary>
        /// <returns></returns>
        public bool GetInspectBool(string sqlStr)
        {
            try
            {
                string text = pdb.GetOne(sqlStr);
                // Null and the empty string both count as no record and give true; any other
                // value, including "0", gives false.
                if (text == "" || text == null)
                    return true;
                return false;
            }
            catch (Exception)
            {

                throw;
            }
        }

        //皮肤方法
        /// <summary>
        /// 插入自定义皮肤
        /// </summary>
        /// <param name="SID">标八~</param>
        /// <param name="SbackgroundRight">右边栏位</param>
        /// <param name="SbackgroundCentre">中间栏位背景</param>
        /// <param name="SbackgroundLeft">左边栏位</param>
        /// <param name="SbackgroundWebBack">后退按键背景</param>
        /// <param name="SbackgroundWebGoForward">前进按键背景</param>
        /// <param name="SbackgroundWebPrincipalSheet">首一~表背景</param>
        /// <param name="SbackgroundWebFavorite">收藏夹背景</param>
        /// <param name="SbackgroundThemeColour">主题背景色</param>
        /// <param name="STextColour">文cb本色</param>
        public bool SetSkin(string SID, Byte[] SbackgroundThumbnail, Byte[] SbackgroundRight, Byte[] SbackgroundCentre, Byte[] SbackgroundLeft, Byte[] SbackgroundWebBack, Byte[] SbackgroundWebGoForward, Byte[] SbackgroundWebPrincipalSheet, Byte[] SbackgroundWebFavorite, string SbackgroundThemeColour, string STextColour)
        {
            try
            {
                // Passes all eleven values unchanged to pdb.SetSkin; no quote escaping is applied
                // here.
                return pdb.SetSkin(SID, SbackgroundThumbnail, SbackgroundRight, SbackgroundCentre, SbackgroundLeft, SbackgroundWebBack, SbackgroundWebGoForward, SbackgroundWebPrincipalSheet, SbackgroundWebFavorite, SbackgroundThemeColour, STextColour);
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 获得皮肤缩略图
        /// </summary>
        /// <returns></returns>
        public DataTable GetSkinSbackgroundThumbnail(string SID)
        {
            try
            {
                // SID is parsed to an int before formatting. A non-numeric string throws
                // FormatException before any query runs, and null becomes 0, which selects SID =
                // 0.
                return pdb.GetTable(string.Format("SELECT SID,SbackgroundThumbnail FROM      Skin  where SID={0}", Convert.ToInt32(SID)));
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 获得皮肤
        /// </summary>
        /// <returns></returns>
        public DataTable GetSkinTable(string SID)
        {
            try
            {
                // Selects every image and colour column except the thumbnail for one skin. SID
                // goes through the same Convert.ToInt32 step as in GetSkinSbackgroundThumbnail.
                return pdb.GetTable(string.Format("SELECT  SbackgroundRight , SbackgroundCentre , SbackgroundLeft, SbackgroundWebBack, SbackgroundWebGoForward, SbackgroundWebPrincipalSheet, SbackgroundWebFavorite, SbackgroundThemeColour,STextColour, SID FROM      Skin WHERE SID={0}", Convert.ToInt32(SID)));
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        ///设置皮肤
        /// </summary>
        /// <param name="SID"></param>
        public void SetSyvoNiaSkin(string SID)
        {
            try
            {
                // There is no WHERE clause, so the skin is written to every IEConfiguration row,
                // unlike the window and toolbar setters, which limit the update to CID=1.
                pdb.GetState(string.Format("UPDATE  IEConfiguration SET   SID ={0}", Convert.ToInt32(SID)));
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 获得皮肤最后一项
        /// </summary>
        /// <returns></returns>
        public int GetSkinID()
        {
            try
            {
                // Returns the highest SID in Skin; if pdb.GetOne hands back null, Convert.ToInt32
                // turns it into 0.
                return Convert.ToInt32(pdb.GetOne("SELECT   MAX(SID) AS SID FROM  Skin"));
            }
            catch (Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// 浏览器个性化设置
        /// </summary>
        /// <returns></returns>
        public DataTable GetSyvoNiaConfiguration()
        {
            try
            {
                // The left outer join keeps the configuration row even when its SID matches no
                // skin, and the Skin columns are then null. top 1 keeps only the first row.
                return pdb.GetTable("SELECT top 1   IEConfiguration.*, Skin.* FROM      IEConfiguration LEFT OUTER JOIN Skin ON IEConfiguration.SID = Skin.SID");
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 设置窗体长高度和位置
        /// </summary>
        /// <param name="WindowHeight">设置窗体高度</param>
        /// <param name="WindowWidth">设置窗体宽度</param>
        /// <param name="top">窗体上离位置</param>
        /// <param name="left">窗体左离位置</param>
        public void SetWindowTopLeftMaxStatus(double WindowHeight, double WindowWidth, double top, double left, bool windowMaxStatus)
        {
            try
            {
                int WindowStatus;
                // The statement stores the maximised flag as 1 or 0, so the bool is mapped by
                // hand.
                if (windowMaxStatus)
                    WindowStatus = 1;
                else
                    WindowStatus = 0;
                // InvariantCulture makes each double print with a dot, so 812.5 rather than 812,5,
                // which in a comma locale would split one value into two in the SET list. left
                // goes to WindowLeft and top to WindowTop, although the parameters arrive as top,
                // left.
                pdb.GetState(string.Format(System.Globalization.CultureInfo.InvariantCulture, "UPDATE  IEConfiguration SET WindowHeight = {0}, WindowWidth = {1}, WindowLeft = {2}, WindowTop = {3}, [WindowStatus ] = {4} where CID=1", WindowHeight, WindowWidth, left, top, WindowStatus));
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 设置工具栏状态
        /// </summary>
        /// <param name="IeToolControl"></param>
        public void SetIeToolControl(bool IeToolControl)
        {
            try
            {
                int ieToolControl;
                if (IeToolControl)
                    ieToolControl = 1;
                else
                    ieToolControl = 0;
                // Stores the toolbar flag as 1 or 0 on the CID=1 row.
                pdb.GetState(string.Format("UPDATE  IEConfiguration SET IeToolIeToolControlState = {0} where CID=1", ieToolControl));
            }
            catch (Exception)
            {
                throw;
            }
        }
        public bool SetNewUpdate()
        {
            try
            {
                // Sets NewUpdate to 0 on the CID=1 row and returns pdb.GetState's result.
                return pdb.GetState("UPDATE  IEConfiguration SET NewUpdate = 0 where CID=1");
            }
            catch (Exception)
            {
                throw;
            }
        }
        //热门搜索
        /// <summary>
        /// 获得搜索类型
        /// </summary>
        /// <returns></returns>
        public DataTable GetSearchEngineType()
        {
            try
            {
                // Rows with SETypeID 0 are listed here. Their SEID values can be passed to
                // GetSearchEngine, which selects the rows whose SETypeID equals that value.
                return pdb.GetTable("SELECT   SEName,SEUrl,SEID FROM      SearchEngine WHERE   (SETypeID = 0)");
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 获得各搜索类型
        /// </summary>
        /// <param name="SEID">类型ID</param>
        /// <returns></returns>
        public DataTable GetSearchEngine(int SEID)
        {
            try
            {
                return pdb.GetTable(string.Format("SELECT   SEName,SEUrl,SEID FROM      SearchEngine WHERE   (SETypeID = {0})", SEID));
            }
            catch (Exception)
            {
                throw;
            }
        }
        /// <summary>
        /// 检索网址
        /// </summary>
        /// <param name="Text">检索内容</param>
        /// <returns></returns>
        public DataTable GetUrlRetrieval(string Text)
        {
            try
            {
                // Matches Text anywhere in either the URL or the title and returns at most 10
                // rows, sorted by RTID descending and then by WRNum descending. A matching record
                // in RTID 4 therefore comes before one in RTID 1, whatever their counts.
                return pdb.GetTable(string.Format("SELECT TOP 10   WRLoGo, WRTitle, WRUrl, WRID, RTID, WRNum FROM      WebsiteRecord WHERE   (WRUrl LIKE '%{0}%') OR  (WRTitle LIKE '%{1}%') ORDER BY RTID DESC, WRNum DESC",SqlText(Text),SqlText(Text)));
            }
            catch (Exception)
            {
                throw;
            }
        }

    }
}
