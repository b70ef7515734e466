/*
 * Checks the yarn-card data class's three queries against the rows TestDatabase inserts: the open
 * lines of an order, and the warp and weft yarns of one line. Each test also checks how the padded
 * keys, Chinese text and numbers come back.
 */
using System;
using System.Data;
using System.Linq;
using Xunit;

namespace WPFExcelReport.Tests
{
    public class DSTREQYARNDataTests
    {
        [Fact]
        public void OrderLinesListTheOpenLinesOfTheOrder()
        {
            DSTREQYARNData data = TestDatabase.Data();

            DataTable VKPOS = data.BuildDSTREQYARNData(TestDatabase.UI("K-123")).Tables["VKPOS"];

            Assert.Equal(2, VKPOS.Rows.Count);
            Assert.Equal("001", VKPOS.Rows[0]["VKPAUFPOS"]);
            // The stored ART1 and RED, padded with spaces, come back trimmed and joined as
            // ART1-RED; QTY 12345 reads as 123.45 and customer 00000042 as 42.
            Assert.Equal("ART1-RED", VKPOS.Rows[0]["ARTICLE"]);
            Assert.Equal("客户一", VKPOS.Rows[0]["VKPKDARTNR"]);
            Assert.Equal(123.45, Convert.ToDouble(VKPOS.Rows[0]["QTY"]), 6);
            Assert.Equal(42L, Convert.ToInt64(VKPOS.Rows[0]["CUSTOMER"]));
            Assert.Equal("ART2-BLUE", VKPOS.Rows[1]["ARTICLE"]);
            Assert.Equal("客户二", VKPOS.Rows[1]["VKPKDARTNR"]);

            DataTable quoted = data.BuildDSTREQYARNData(TestDatabase.UI("O'-7")).Tables["VKPOS"];
            Assert.Equal("ART5-RED", Assert.Single(quoted.Rows.Cast<DataRow>())["ARTICLE"]);
        }

        [Fact]
        public void WarpYarnsComeBackWithAndWithoutTheirOuterJoinedRows()
        {
            DSTREQYARNData data = TestDatabase.Data();

            DataTable WARPYARN = data.GetWARPYARN(TestDatabase.UI("ART1-RED")).Tables["WARPYARN"];

            Assert.Equal(2, WARPYARN.Rows.Count);
            // CT-40S, at position 01, has GASTGA and BASTGAD rows: the two remark lines joined by
            // CR LF come back separated by a comma, and REQ1 2500 reads as 2.5.
            DataRow joined = WARPYARN.Rows[0];
            Assert.Equal("CT-40S", joined["BAGGART"]);
            Assert.Equal("精梳棉", joined["BAGBEM"]);
            Assert.Equal(3.6, Convert.ToDouble(joined["REQ"]), 6);
            Assert.Equal("40S", joined["COUNTS"]);
            Assert.Equal("第一行,第二行", joined["REMARK"]);
            Assert.Equal(2.5, Convert.ToDouble(joined["REQ1"]), 6);
            // PL-D150 has no BASTGAD row, yet it is kept, with an empty remark and a REQ1 of 0.
            DataRow alone = WARPYARN.Rows[1];
            Assert.Equal("PL-D150", alone["BAGGART"]);
            Assert.Equal("涤纶", alone["BAGBEM"]);
            Assert.Equal(3.7, Convert.ToDouble(alone["REQ"]), 6);
            Assert.Equal("150", alone["COUNTS"]);
            Assert.Equal("", alone["REMARK"]);
            Assert.Equal(0.0, Convert.ToDouble(alone["REQ1"]), 6);
        }

        [Fact]
        public void WeftYarnsComeBackWithTheirRequirement()
        {
            DSTREQYARNData data = TestDatabase.Data();

            DataTable WEFTYARN = data.GetWEFTYARN(TestDatabase.UI("ART1-RED")).Tables["WEFTYARN"];

            Assert.Equal(2, WEFTYARN.Rows.Count);
            Assert.Equal("CT-32S", WEFTYARN.Rows[0]["WAGGART"]);
            Assert.Equal("纬纱", WEFTYARN.Rows[0]["WAGBEM"]);
            Assert.Equal(11.0, Convert.ToDouble(WEFTYARN.Rows[0]["REQ"]), 6);
            Assert.Equal("32S", WEFTYARN.Rows[0]["COUNTS"]);
            Assert.Equal("PL-D75", WEFTYARN.Rows[1]["WAGGART"]);
            Assert.Equal(7.5, Convert.ToDouble(WEFTYARN.Rows[1]["REQ"]), 6);
            Assert.Equal("75", WEFTYARN.Rows[1]["COUNTS"]);
        }
    }
}
