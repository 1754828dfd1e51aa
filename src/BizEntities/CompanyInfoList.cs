/*
 * Gives a list of CompanyInfoObject its own type, adding no members.
 */
using System.Collections.Generic;

namespace IxsaZo.Portal.BizEntities
{
    public class CompanyInfoList : List<CompanyInfoObject>
    {
    }
}
