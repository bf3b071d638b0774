/*
 * Wraps one PublicCompactDB helper with methods that build SQL text for the WebsiteRecord,
 * RecordType, Skin, IEConfiguration and SearchEngine tables and pass it to GetTable, GetOne,
 * GetState or SetSkin. Reads return a DataTable or a single string value, and writes go through
 * GetState, which can take one named binary parameter for a logo. Recording a visited address
 * first looks for a row with the same type and URL and raises its WRNum count, inserting a new row
 * only when none is found; the history and search queries then order by that count. Text values
 * are placed inside quoted literals after Escape doubles their single quotes, numbers are
 * formatted straight in, and every catch block rethrows the caught exception.
 */
using System;
using System.Data;
using Interview;

namespace Excavate
{
    public class LoadingDBData
    {
        /// <summary>
        /// Single database helper used by every method of this instance.
        /// </summary>
        PublicCompactDB pdb = new PublicCompactDB();
        #region 所有历史前15元素
        /// <summary>
        /// 所有类型的最新15条历史元素
        /// </summary>
        /// <param name="RTID">类型Id</param>
        /// <returns></returns>
        public DataTable Get_HistoryList(int RTID)
        {
            try
            {
                // RTID is an int, so it goes into the WHERE clause unquoted. Rows sort by WRNum
                // descending, so the 15 most visited records of that type come first, each with
                // its logo, title and URL.
                return pdb.GetTable(string.Format(@"SELECT top 15  WebsiteRecord.WRLoGo, WebsiteRecord.WRTitle, WebsiteRecord.WRUrl FROM      RecordType INNER JOIN WebsiteRecord ON RecordType.RTID = WebsiteRecord.RTID WHERE   (RecordType.RTID = {0}) ORDER BY WebsiteRecord.WRNum DESC",RTID));
            }
            catch (Exception)
            {

                // throw; rethrows the same exception with its original stack trace, so callers see
                // the database error itself.
                throw;
            }
        }
        #endregion
        #region 类型Key
        /// <summary>
        /// 类型Key
        /// </summary>
        /// <returns></returns>
        public DataTable Get_HistoryType()
        {
            try
            {
                // Returns every column of every RecordType row; the RTID values from it are what
                // Get_HistoryList and UrlUpdateInsertDelete take.
                return pdb.GetTable(@"SELECT   RecordType.* FROM      RecordType");
            }
            catch (Exception)
            {

                throw;
            }
        }
        #endregion
        #region 更新浏览历史
        /// <summary>
        /// 更新历史
        /// </summary>
        /// <param name="sqlType">新建 插入修改</param>
        /// <param name="RTID">类型编号</param>
        /// <param name="Url">地址</param>
        /// <param name="Title">标题</param>
        /// <param name="Logo">Logo</param>
        public void UrlUpdateInsertDelete(SqlType sqlType,int RTID,string Url,string Title, byte[] Logo)
        {
            try
            {
                // Both hold raw text from GetOne; a null WRID means no row matched the type and
                // URL.
                string WRID;
                string count;
                // Only SqlType.新建 touches the database; every other value reaches the end of the
                // method with no change.
                switch (sqlType)
                {
                    case SqlType.新建:
                        // Looking up by type and URL first means revisiting an address updates its
                        // row instead of adding a second one.
                        WRID = SelectHistoryOne(string.Format(@"SELECT   WRID FROM  WebsiteRecord WHERE   (RTID = '{0}' AND WRUrl='{1}')", RTID, Escape(Url)));
                        if (WRID != null)
                        {
                            // The count comes back as text and Convert.ToInt32 turns it into a
                            // number on the next line, so a stored WRNum of 4 is written back as
                            // 5.
                            count = SelectHistoryOne(string.Format(@"SELECT   WRNum FROM  WebsiteRecord WHERE WRID='{0}'", WRID));
                            UpdateHistory(string.Format(@"UPDATE  WebsiteRecord SET  WRNum = '{0}' WHERE   (WRID = '{1}')", Convert.ToInt32(count) + 1, WRID));
                            // Returns here so an existing record is never inserted again.
                            return;
                        }
                        // With a logo, the insert names @WRLoGo as a parameter bound to the byte
                        // array, so the image bytes are not written into the SQL text.
                        if (Logo != null)
                        {
                            InsertHistory(string.Format(@"INSERT INTO WebsiteRecord  (WRTitle, WRUrl, RTID, WRLoGo) VALUES   ('{0}', '{1}', '{2}', @WRLoGo)", Escape(Title), Escape(Url), RTID), "@WRLoGo", Logo);
                            return;
                        }
                        // Without a logo, the SQL has no @WRLoGo placeholder and WRLoGo is left
                        // out of the column list; the name and the null array are still passed
                        // along to InsertHistory.
                        InsertHistory(string.Format(@"INSERT INTO WebsiteRecord  (WRTitle, WRUrl, RTID) VALUES   ('{0}', '{1}', '{2}')", Escape(Title), Escape(Url), RTID), "@WRLoGo", Logo);
                        return;
                    case SqlType.修改:
                        break;
                    case SqlType.删除:
                        break;
                    case SqlType.查询:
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
        #endregion
        #region 快速导航
        /// <summary>
        /// 快速导航
        /// </summary>
        public DataTable GetQuickWebsite()
        {
            try
            {
              // Lists title and URL of every WebsiteRecord row whose RTID is 4, in the order the
              // database returns them.
              return  pdb.GetTable(@"SELECT WRTitle,WRUrl  FROM  WebsiteRecord where RTID=4");
            }
            catch (Exception)
            {
                
                throw;
            }
        }
        /// <summary>
        /// 添加快速导航
        /// </summary>
        /// <param name="RTID"></param>
        /// <param name="Url"></param>
        /// <param name="Title"></param>
        /// <param name="Logo"></param>
        public void InsertQuickWebsite(int RTID, string Url, string Title, byte[] Logo)
        {
            try
            {
                // Same two insert forms as the 新建 branch of UrlUpdateInsertDelete, but with no
                // lookup first, so adding an address that is already stored creates another row.
                if (Logo != null)
                {
                    InsertHistory(string.Format(@"INSERT INTO WebsiteRecord  (WRTitle, WRUrl, RTID, WRLoGo) VALUES   ('{0}', '{1}', '{2}', @WRLoGo)", Escape(Title), Escape(Url), RTID), "@WRLoGo", Logo);
                    return;
                }
                InsertHistory(string.Format(@"INSERT INTO WebsiteRecord  (WRTitle, WRUrl, RTID) VALUES   ('{0}', '{1}', '{2}')", Escape(Title), Escape(Url), RTID), "@WRLoGo", Logo);
            }
            catch (Exception)
            {

                throw;
            }
        }
        #endregion 
        #region 插入
        /// <summary>
        /// 查询是否有相同历史
        /// </summary>
        /// <param name="sqlStr"></param>
        /// <returns></returns>
        private bool SelectHistory(string sqlStr)
        {
            try
            {
                return pdb.GetDataCheck(sqlStr);
            }
            catch (Exception)
            {
                
               throw;
            }
        }
        /// <summary>
        /// 插入一条历史记录
        /// </summary>
        /// <param name="sqlStr"></param>
        /// <returns></returns>
        private bool InsertHistory(string sqlStr, string LoGoName, byte[] LoGo)
        {
            try
            {
                // Sends the SQL and one named binary parameter to GetState and returns its result;
                // LoGoName has to match the placeholder in sqlStr when LoGo is used.
                return pdb.GetState(sqlStr, LoGoName, LoGo);
            }
            catch (Exception)
            {
                
                throw;
            }
        }
        
        #endregion
        #region 修改
        /// <summary>
        /// 修改历史记录
        /// </summary>
        /// <param name="sqlStr"></param>
        /// <returns></returns>
        private bool UpdateHistory(string sqlStr)
        {
            try
            {
                // Uses the one-argument GetState overload, for statements that need no parameters.
                return pdb.GetState(sqlStr);
            }
            catch (Exception)
            {

                throw;
            }
        }

        #endregion
        #region 查询
        /// <summary>
        /// 核对是否有相同历史
        /// </summary>
        /// <param name="sqlStr"></param>
        /// <returns></returns>
        private string SelectHistoryOne(string sqlStr)
        {
            try
            {
                // Returns the single value GetOne yields; UrlUpdateInsertDelete reads null as
                // meaning that no row matched.
                return pdb.GetOne(sqlStr);
            }
            catch (Exception)
            {
                
                throw;
            }
        }
        #endregion
        /// <summary>
        /// 转义SQL字符串中的单引号
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string Escape(string value)
        {
            // Doubling each single quote keeps a value inside its quoted SQL literal, so it's
            // becomes it''s. Null stays null, and string.Format then writes an empty string into
            // the literal.
            return value == null ? null : value.Replace("'", "''");
        }
        /// <summary>
        /// 核对是否有特定数据，true 无
        /// </summary>
        /// <param name="sqlStr"></param>
        /// <returns></returns>
        public bool GetInspectBool(string sqlStr)
        {
            try
            {
                string sp = pdb.GetOne(sqlStr);
                // True means no value was found: GetOne gave null or an empty string. Any other
                // text, even "0", gives false.
                if (sp == ""||sp==null)
                {
                    return true;
                }
                return false;
            }
            catch (Exception)
            {

                throw;
            }
        }
        #region 皮肤管理

        /// <summary>
        /// 设置皮肤
        /// </summary>
        /// <param name="SID">皮肤ID</param>
        /// <param name="SbackgroundThumbnail">全图</param>
        public bool SetSkin(string SID, byte[] SbackgroundThumbnail, byte[] SbackgroundRight, byte[] SbackgroundCentre, byte[] SbackgroundLeft, byte[] SbackgroundWebBack, byte[] SbackgroundWebGoForward, byte[] SbackgroundWebPrincipalSheet, byte[] SbackgroundWebFavorite, string SbackgroundThemeColour,string STextColour)
        {
            try
            {
                // Passes all images and both colour strings unchanged to PublicCompactDB.SetSkin
                // and returns its result.
                return pdb.SetSkin(SID, SbackgroundThumbnail, SbackgroundRight, SbackgroundCentre, SbackgroundLeft, SbackgroundWebBack, SbackgroundWebGoForward, SbackgroundWebPrincipalSheet, SbackgroundWebFavorite, SbackgroundThemeColour,STextColour);
            }
            catch (Exception)
            {
                
                throw;
            }
        }
        /// <summary>
        /// 获取该皮肤的全图
        /// </summary>
        /// <param name="SID"></param>
        /// <returns></returns>
        public DataTable GetSkinSbackgroundThumbnail(string SID)
        {
            try
            {
                // int.Parse throws FormatException on a SID that is not a number, and the catch
                // rethrows it, so only a parsed integer is written into the query.
                return pdb.GetTable(string.Format(@"SELECT SID,SbackgroundThumbnail FROM      Skin  where SID={0}", int.Parse(SID)));
            }
            catch (Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// 获取该皮肤的图片
        /// </summary>
        /// <param name="SID"></param>
        /// <returns></returns>
        public DataTable GetSkinTable(string SID)
        {
            try
            {
                // Returns the other image columns plus both colour strings for one skin; the
                // thumbnail is read separately by GetSkinSbackgroundThumbnail.
                return pdb.GetTable(string.Format(@"SELECT  SbackgroundRight , SbackgroundCentre , SbackgroundLeft, SbackgroundWebBack, SbackgroundWebGoForward, SbackgroundWebPrincipalSheet, SbackgroundWebFavorite, SbackgroundThemeColour,STextColour, SID FROM      Skin WHERE SID={0}", int.Parse(SID)));
            }
            catch (Exception)
            {

                throw;
            }
        }

        /// <summary>
        /// 设置皮肤
        /// </summary>
        /// <param name="SID"></param>
        public void SetSyvoNiaSkin(string SID) {
            try
            {
                // There is no WHERE clause, so every IEConfiguration row gets the new SID, unlike
                // the CID=1 updates further down.
                pdb.GetState(string.Format(@"UPDATE  IEConfiguration SET   SID ={0}", int.Parse(SID)));
            }
            catch (Exception)
            {
                
               throw;
            }
         }
        /// <summary>
        /// 获取跟进信息
        /// </summary>
        /// <returns></returns>
        public DataTable GetSyvoNiaConfiguration()
        {
            try
            {
                // The LEFT OUTER JOIN keeps the configuration row even when its SID has no Skin
                // row, and then the Skin columns are DBNull; top 1 limits the result to one row.
                return pdb.GetTable(string.Format(@"SELECT top 1   IEConfiguration.*, Skin.* FROM      IEConfiguration LEFT OUTER JOIN Skin ON IEConfiguration.SID = Skin.SID"));
            }
            catch (Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// 获取当前皮肤编号
        /// </summary>
        /// <returns></returns>
        public int GetSkinID()
        {
            try
            {
               // Returns the highest SID in the Skin table, which need not be the SID stored in
               // IEConfiguration.
               return Convert.ToInt32(pdb.GetOne(string.Format(@"SELECT   MAX(SID) AS SID FROM  Skin")));
            }
            catch (Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// 设置程序启动位置和大小
        /// </summary>
        /// <param name="WindowHeight">窗口高度</param>
        /// <param name="WindowWidth">窗口宽度</param>
        /// <param name="top">TOP位置</param>
        /// <param name="left">Left位置</param>
        /// <param name="windowMaxStatus">窗口状态</param>
        public void SetWindowTopLeftMaxStatus(double WindowHeight, double WindowWidth, double top, double left, bool windowMaxStatus, bool PacketType, bool WindowEffects, bool ButtonEffects, bool NewTagMode, bool PageAccessMode, bool MultipleTagClosed)
        {
            try
            {
                int maxStatus;
                int iPacketType;
                int iWindowEffects;
                int iButtonEffects;
                int iNewTagMode;
                int iPageAccessMode;
                int iMultipleTagClosed;
                // Each bool becomes 1 or 0 because the values are written into the SQL as numeric
                // literals; for example, windowMaxStatus true writes [WindowStatus ] = 1.
                if (windowMaxStatus)
                {
                    maxStatus = 1;
                }
                else
                {
                    maxStatus = 0;
                }
                #region
                if (PacketType)//当前设置启动模式
                {
                    iPacketType = 1;
                }
                else
                {
                    iPacketType = 0;
                }
                if (WindowEffects)//当前设置启动模式
                {
                    iWindowEffects = 1;
                }
                else
                {
                    iWindowEffects = 0;
                }
               if (ButtonEffects)//当前设置启动模式
                {
                    iButtonEffects = 1;
                }
                else
                {
                    iButtonEffects = 0;
                }
               if (NewTagMode)//当前设置启动模式
                {
                    iNewTagMode = 1;
                }
                else
                {
                    iNewTagMode = 0;
                }
               if (PageAccessMode)//当前设置启动模式
                {
                    iPageAccessMode = 1;
                }
                else
                {
                    iPageAccessMode = 0;
                }
               if (MultipleTagClosed)//当前设置启动模式
               {
                   iMultipleTagClosed = 1;
               }
               else
               {
                   iMultipleTagClosed = 0;
               }
                #endregion
                // Doubles are formatted with the invariant culture, so a decimal comma such as
                // 10,5 cannot break the column list. The column name [WindowStatus ] keeps its
                // trailing space inside the brackets.
                pdb.GetState(string.Format(System.Globalization.CultureInfo.InvariantCulture, @"UPDATE  IEConfiguration SET WindowHeight = {0}, WindowWidth = {1}, WindowLeft = {2}, WindowTop = {3}, [WindowStatus ] = {4} where CID=1", WindowHeight, WindowWidth, left, top, maxStatus));
                // The flags are integers, so culture does not affect them. This update has no
                // WHERE clause and sets the flags on every IEConfiguration row. The two updates
                // run as separate GetState calls, so if the second one fails, the first one has
                // already been applied.
                pdb.GetState(string.Format(@"UPDATE  IEConfiguration SET PacketType ={0}, WindowEffects ={1}, ButtonEffects ={2}, NewTagMode ={3}, PageAccessMode ={4}, MultipleTagClosed ={5}", iPacketType, iWindowEffects, iButtonEffects, iNewTagMode, iPageAccessMode, iMultipleTagClosed));
            }
            catch (Exception)
            {
               throw;
            }
        }
        /// <summary>
        /// 浏览工具显示
        /// </summary>
        /// <param name="IeToolControl">浏览工具显示状态</param>
        public void SetIeToolControl(bool IeToolControl)
        {
            try
            {
                int iIeToolControl;
                if (IeToolControl)//当前设置启动模式
                {
                    iIeToolControl = 1;
                }
                else
                {
                    iIeToolControl = 0;
                }
                // Writes 1 or 0 into IeToolIeToolControlState, and only on the CID=1 row.
                pdb.GetState(string.Format(@"UPDATE  IEConfiguration SET IeToolIeToolControlState = {0} where CID=1", iIeToolControl));
            }
            catch (Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// 设置升级状态为不升级
        /// </summary>
        public bool SetNewUpdate()
        {
            try
            {
               // Sets NewUpdate to 0 on the CID=1 row and returns what GetState reports.
               return pdb.GetState(string.Format(@"UPDATE  IEConfiguration SET NewUpdate = 0 where CID=1"));
            }
            catch (Exception)
            {
                
                throw;
            }
        }
        #endregion 
        #region 搜索引擎设置
        /// <summary>
        /// 获取搜索类型
        /// </summary>
        /// <returns></returns>
        public DataTable GetSearchEngineType()
        {
            try
            {
                // Rows whose SETypeID is 0 make up the list of types that the caller can choose
                // from.
                return pdb.GetTable(string.Format(@"SELECT   SEName,SEUrl,SEID FROM      SearchEngine WHERE   (SETypeID = 0)"));
            }
            catch (Exception)
            {

                throw;
            }
        }
        /// <summary>
        /// 获取搜索引擎
        /// </summary>
        /// <param name="SEID"></param>
        /// <returns></returns>
        public DataTable GetSearchEngine(int SEID)
        {
            try
            {
                // The argument is compared with SETypeID, so passing an SEID from
                // GetSearchEngineType returns the engines filed under it; for example, 3 returns
                // the rows whose SETypeID is 3.
                return pdb.GetTable(string.Format(@"SELECT   SEName,SEUrl,SEID FROM      SearchEngine WHERE   (SETypeID = {0})", SEID));
            }
            catch (Exception)
            {

                throw;
            }
        }
        #endregion 
        #region 历史检索
        /// <summary>
        /// 搜索浏览历史
        /// </summary>
        /// <param name="Text">检索文本</param>
        /// <returns></returns>
        public DataTable GetUrlRetrieval(string Text)
        {
            try
            {
                // Text can match anywhere in the URL or the title, and the same escaped value
                // fills both LIKE patterns. Results sort by RTID and then by visit count, both
                // descending, and stop at 10. Escape only doubles quotes, so a % or _ in Text
                // still works as a LIKE wildcard.
                return pdb.GetTable(string.Format(@"SELECT TOP 10   WRLoGo, WRTitle, WRUrl, WRID, RTID, WRNum FROM      WebsiteRecord WHERE   (WRUrl LIKE '%{0}%') OR  (WRTitle LIKE '%{1}%') ORDER BY RTID DESC, WRNum DESC", Escape(Text), Escape(Text)));
            }
            catch (Exception)
            {

                throw;
            }
        }
        #endregion
    }
}
