/*
 * Checks the company-info and system-parameter data calls and the amount-in-capitals converter,
 * each test on the fresh database that DatabaseTest builds. The tests write through the insert and
 * update calls, read back through the list and by-ID calls, and assert order, field values and
 * deletions. The converter test compares fixed amounts with expected strings.
 */
using System.Linq;
using IxsaZo.Portal.BizEntities;
using Xunit;

namespace IxsaZo.Portal.DAC.Tests
{
    public class CompanyAndParamTests : DatabaseTest
    {
        [Fact]
        public void J01_Company()
        {
            CompanyInfoObject cio = new CompanyInfoObject();
            cio.CompanyName = "上海电机厂";
            cio.TaxNo = "91310000";
            // The first write is an update, expected to report one changed row; the listing then
            // puts that company ahead of the one inserted next.
            Assert.Equal(1, CompanyInfos.CompanyInfoUpdate(cio));
            CompanyInfos.CompanyInfoInsert("第二公司", "", "", "", "", "", "", "", "", "", "", "", "", "备注");

            CompanyInfoList all = CompanyInfos.CompanyInfoGetListAll();
            Assert.Equal(new[] { "上海电机厂", "第二公司" }, all.Select(c => c.CompanyName).ToArray());
            CompanyInfoObject first = CompanyInfos.CompanyInfoGeByID(all[0].CompanyID);
            Assert.Equal("91310000", first.TaxNo);

            first.CompanyName = "上海电机有限公司";
            CompanyInfos.CompanyInfoUpdate(first);
            CompanyInfos.CompanyInfoUpdate(all[1].CompanyID, "第二", "法人", "", "", "", "", "", "", "", "", "", "", "", "");
            Assert.Equal("上海电机有限公司", CompanyInfos.CompanyInfoGeByID(first.CompanyID).CompanyName);
            Assert.Equal("法人", CompanyInfos.CompanyInfoGeByID(all[1].CompanyID).LegalMan);

            CompanyInfos.CompanyInfoDelete(all[1].CompanyID);
            Assert.Null(CompanyInfos.CompanyInfoGeByID(all[1].CompanyID));
            Assert.Single(CompanyInfos.CompanyInfoGetListAll());
        }

        [Fact]
        public void J07_SystemParameters()
        {
            SysParams.SysParamInsert(5, "TaxRate", "0.13");
            SysParams.SysParamInsert(5, "Currency", "CNY");
            SysParams.SysParamInsert(6, "TaxRate", "0.17");

            SysParamList list = SysParams.SysParamGetList(5);
            Assert.Equal(new[] { "TaxRate", "Currency" }, list.Select(p => p.ParamName).ToArray());
            SysParamObject byId = SysParams.SysParamGeByParamID(list[1].ParamID);
            Assert.Equal("CNY", byId.ParamValue);
            // The lookup by name gives the 0.13 row inserted under 5, though a TaxRate row also
            // exists under 6.
            Assert.Equal("0.13", SysParams.SysParamGeByParamName("TaxRate").ParamValue);

            SysParams.SysParamUpdate(6, "TaxRate", "0.09");
            Assert.Equal("0.13", SysParams.SysParamGetList(5)[0].ParamValue);
            Assert.Equal("0.09", SysParams.SysParamGetList(6)[0].ParamValue);

            SysParams.SysParamDelete(list[1].ParamID);
            Assert.Null(SysParams.SysParamGeByParamID(list[1].ParamID));
        }

        [Fact]
        public void J26_AmountInCapitals()
        {
            Assert.Equal("壹仟贰佰叁拾肆元伍角", InvOutboundListDetails.NumGetStr(1234.5));
            // In 1005, the zeros in the hundreds and tens are written as a single 零.
            Assert.Equal("壹仟零伍元整", InvOutboundListDetails.NumGetStr(1005));
            Assert.Equal("壹仟壹佰元整", InvOutboundListDetails.NumGetStr(1100));
            // 2.999 gives three whole yuan, so the amount rounds at the fen; in 12.05 the empty
            // jiao digit is still written as 零角.
            Assert.Equal("叁元整", InvOutboundListDetails.NumGetStr(2.999));
            Assert.Equal("壹拾贰元零角伍分", InvOutboundListDetails.NumGetStr(12.05));
        }
    }
}
