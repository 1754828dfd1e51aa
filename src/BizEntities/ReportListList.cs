/*
 * A List of ReportListObject under its own name; it adds no members.
 */
using System.Collections.Generic;

namespace IxsaZo.Portal.BizEntities
{
    public class ReportListList : List<ReportListObject>
    {
    }
}
