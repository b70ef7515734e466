/*
 * Reads sales order lines for one order key and the warp and weft yarns for one article from
 * Oracle, returning each result as a DataSet with a single named table. Each query method puts its
 * key into a quoted SQL literal, runs the command through Connect2Proxy, and renames the first
 * returned table. It then re-decodes its text columns as GB2312. The key from BuildDSTREQYARNData
 * feeds GetVKPOS, and the ARTICLE column of a chosen VKPOS row feeds GetWARPYARN and GetWEFTYARN.
 * Exceptions are logged, and the method returns what dsResult holds instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Linq;
using ReflectionStudio.Core.Events;

namespace WPFExcelReport
{
	public class DSTREQYARNData : BaseFunction
	{
        public DSTREQYARNData()
			: base()
		{
		}

        public DSTREQYARNData(Dictionary<string, object> DicGlobalPara)
            : base(DicGlobalPara)
        {
            
        }

        public DataSet GetVKPOS(DataRow dwUI)
        {
            byte[] B = null;
            string StrRow = null;
            DataSet dsTemp;
            DataSet dsResult = new DataSet();
            string TableName = "VKPOS";
           // Single quotes are doubled so the key can sit inside the quoted literal of the query.
           string Article = dwUI["ARTICLE"].ToString().Trim().Replace("'", "''");

            try
            {
                orlReadCommand = OracleDB.CreateCommand();

                // The running number goes through TO_NUMBER, which drops leading zeros: VKPAUFKRS
                // "AB" with VKPAUFLFD "000123" matches the key "AB-123". Lines with VKPSA 'AJ' are
                // left out, and QTY scales VKPMENGE1 by 0.01, so 1500 gives 15.
                orlReadCommand.CommandText =

        "select VKPAUFKRS,VKPAUFLFD,VKPAUFPOS,TO_NUMBER(VKPKUNDNR) AS CUSTOMER, " +
        " TRIM(A.VKPART)||'-'||TRIM(A.VKPFARBE) as ARTICLE,VKPKDARTNR,VKPMENGE1*0.01 AS QTY,VKPMEEH " +
        " from vkpos a " +
        " where a.vkpsa<>'AJ' " +
        "   AND TRIM(A.VKPAUFKRS)||'-'||TO_NUMBER(A.VKPAUFLFD)= '"+Article+"' " +
        " ORDER BY 1,2,3 ";

                dsTemp = this.Connect2Proxy(orlReadCommand);
                if (dsTemp.Tables.Count > 0)
                {
                    // Renaming gives callers a fixed table name to merge and bind by. If no table
                    // comes back, nothing is renamed and the result stays empty.
                    dsTemp.Tables[0].TableName = TableName;

                    foreach (DataRow dr in dsTemp.Tables[TableName].Rows)
                    {
                        // Each byte of the stored text arrives as one ISO-8859-1 character.
                        // Encoding back to those bytes and decoding them as GB2312 restores the
                        // Chinese text.
                        B = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(dr["VKPKDARTNR"].ToString().Trim());
                        StrRow = System.Text.Encoding.GetEncoding("gb2312").GetString(B);
                        dr["VKPKDARTNR"] = StrRow;
                    }
                }

                dsResult.Merge(dsTemp);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
            return dsResult;
        }

        public DataSet GetWARPYARN(DataRow dwVKPOS)
        {
            byte[] B = null;
            string StrRow = null;
            DataSet dsTemp;
            DataSet dsResult = new DataSet();
            string TableName = "WARPYARN";
            string Article = dwVKPOS["ARTICLE"].ToString().Trim().Replace("'", "''");

            try
            {
                // In the query below, COUNTS is the yarn article after its first hyphen. One more
                // character is skipped when the character right after the hyphen sorts above '9',
                // so "CT-S40" and "CT-40" both give "40". REMARK turns carriage returns into
                // commas and drops line feeds, so "a\r\nb" becomes "a,b".
                orlReadCommand = OracleDB.CreateCommand();

                // GASTGA and BASTGAD are outer-joined, so a yarn line without a match is kept with
                // nulls. REQ multiplies BAGKGBRUT by WAFGRPBEZ, then by GAGKGBRUT × 0.0000001 (or
                // by 1 when GAGKGBRUT is blank), then by 0.000001, rounded to one place. For
                // example, 500 × 2000 with a blank GAGKGBRUT gives 1.0. REQ1 is BAGKGNET × 0.001,
                // with blank read as 0, so 2500 gives 2.5.
                orlReadCommand.CommandText =

        " select trim(C.WAFART)||'-'||TRIM(C.WAFZUSATZ) AS ARTICLE, " +
        " TRIM(A.BAGGART) AS BAGGART,TRIM(A.BAGGFARBE) AS BAGGFARBE,TRIM(A.BAGBEM) AS BAGBEM,  " +
        "  C.WAFGRPBEZ,Round(A.BAGKGBRUT * WAFGRPBEZ * DECODE(NVL(TRIM(GAGKGBRUT),'-'),'-',1,GAGKGBRUT*0.0000001) * 0.01 * 0.01*0.01, 1) AS REQ, " +
        " (CASE WHEN SUBSTR(A.BAGGART,INSTR(A.BAGGART,'-')+1,1)>'9' THEN " +
        " SUBSTR(TRIM(A.BAGGART),INSTR(A.BAGGART,'-')+2) " +
        "  ELSE SUBSTR(TRIM(A.BAGGART),INSTR(A.BAGGART,'-')+1) END ) AS COUNTS, " +
        " replace(replace(TRIM(E.BAGFILLER),chr(13),','),chr(10),'') AS REMARK,to_number(NVL(TRIM(E.BAGKGNET),0))*0.001 AS REQ1 " +
        " from bastga A,WASTKE B,WAFARBEN C,GASTGA D,BASTGAD E " +
        " where A.BAGMANDANT = B.WAKMANDANT AND A.BAGART = B.WAKKART  " +
        "  AND A.BAGVAR = B.WAKKVAR AND A.BAGFARBE = B.WAKKFARBE " +
        " AND B.WAKMANDANT = C.WAFMANDANT AND B.WAKART = C.WAFART " +
        " AND B.WAKWCOL = C.WAFZUSATZ AND C.WAFZUART = 'C'  " +
        " AND A.BAGMANDANT = D.GAGMANDANT(+) AND A.BAGGART = D.GAGART(+) " +
        " AND A.BAGGVAR = D.GAGVAR(+)  " +
        " AND A.BAGMANDANT = E.BAGMANDANT(+) AND A.BAGART = E.BAGART(+) " +
        " AND A.BAGVAR = E.BAGVAR(+) AND A.BAGFARBE = E.BAGFARBE(+) " +
        " AND A.BAGPOS = E.BAGPOS(+) " +
        " AND C.WAFMANDANT ='00' " +
        " AND C.WAFKUNDNR = '00000000' AND C.WAFWERK= '   ' AND C.WAFABT = '   ' " +
        " AND trim(C.WAFART)||'-'||TRIM(C.WAFZUSATZ) = '" + Article + "' " +
        " ORDER BY 1,2,3 ";

                dsTemp = this.Connect2Proxy(orlReadCommand);
                if (dsTemp.Tables.Count > 0)
                {
                    dsTemp.Tables[0].TableName = TableName;

                    foreach (DataRow dr in dsTemp.Tables[TableName].Rows)
                    {
                        // BAGBEM and REMARK get the same GB2312 re-decoding as VKPKDARTNR in
                        // GetVKPOS.
                        B = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(dr["BAGBEM"].ToString().Trim());
                        StrRow = System.Text.Encoding.GetEncoding("gb2312").GetString(B);
                        dr["BAGBEM"] = StrRow;

                        B = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(dr["REMARK"].ToString().Trim());
                        StrRow = System.Text.Encoding.GetEncoding("gb2312").GetString(B);
                        dr["REMARK"] = StrRow;
                    }
                }

                dsResult.Merge(dsTemp);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
            return dsResult;
        }

        public DataSet GetWEFTYARN(DataRow dwVKPOS)
        {
            byte[] B = null;
            string StrRow = null;
            DataSet dsTemp;
            DataSet dsResult = new DataSet();
            string TableName = "WEFTYARN";
            string Article = dwVKPOS["ARTICLE"].ToString().Trim().Replace("'", "''");

            try
            {
                orlReadCommand = OracleDB.CreateCommand();

                // GASTGA is outer-joined, and COUNTS is cut from WAGGART the same way as in
                // GetWARPYARN. REQ multiplies WAGKGBRUT by WAFMUDESS and by the same GAGKGBRUT
                // factor, then by 0.00001, rounded to one place. For example, 400 × 5000 with a
                // blank GAGKGBRUT gives 20.0.
                orlReadCommand.CommandText =

            "SELECT trim(B.WAFART)||'-'||trim(B.WAFZUSATZ) as ARTICLE, " +
            " trim(A.WAGGART) as WAGGART,A.WAGGFARBE,TRIM(A.WAGBEM) AS WAGBEM, " +
            " WAFMUDESS,Round( WAGKGBRUT * WAFMUDESS*DECODE(NVL(TRIM(GAGKGBRUT),'-'),'-',1,GAGKGBRUT*0.0000001)*0.01*0.001,1) AS REQ, " +
            " (CASE WHEN SUBSTR(A.WAGGART,INSTR(A.WAGGART,'-')+1,1)>'9' THEN " +
            " SUBSTR(TRIM(A.WAGGART),INSTR(A.WAGGART,'-')+2) " +
            " ELSE SUBSTR(TRIM(A.WAGGART),INSTR(A.WAGGART,'-')+1) END ) AS COUNTS " +
            " FROM WASTGA A,WAFARBEN B,GASTGA C " +
            " WHERE A.WAGMANDANT = B.WAFMANDANT AND A.WAGART = B.WAFART " +
            " AND A.WAGVAR = B.WAFVAR AND A.WAGWCOL = B.WAFZUSATZ " +
            " AND A.WAGMANDANT = C.GAGMANDANT(+) AND A.WAGGART = C.GAGART(+) " +
            " AND A.WAGGVAR = C.GAGVAR(+) AND B.WAFMANDANT ='00' " +
            " AND B.WAFKUNDNR = '00000000' AND B.WAFWERK= '   ' AND B.WAFABT = '   ' " +
            " AND B.WAFZUART = 'C' AND trim(B.WAFART)||'-'||trim(B.WAFZUSATZ)='" + Article + "' " +
            " ORDER BY 1,2,3 ";

                dsTemp = this.Connect2Proxy(orlReadCommand);
                if (dsTemp.Tables.Count > 0)
                {
                    dsTemp.Tables[0].TableName = TableName;

                    foreach (DataRow dr in dsTemp.Tables[TableName].Rows)
                    {
                        B = System.Text.Encoding.GetEncoding("ISO-8859-1").GetBytes(dr["WAGBEM"].ToString().Trim());
                        StrRow = System.Text.Encoding.GetEncoding("gb2312").GetString(B);
                        dr["WAGBEM"] = StrRow;
                    }
                }

                dsResult.Merge(dsTemp);
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
            return dsResult;
        }

        /// <summary>
        /// Only wraps GetVKPOS, copying its VKPOS table into a new DataSet.
        /// </summary>
        public DataSet BuildDSTREQYARNData(DataRow dwUI)
        {
            DataSet dsResult = new DataSet();

            try
            {
                dsResult.Merge(GetVKPOS(dwUI));
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }

            return dsResult;
        }


	}
}
