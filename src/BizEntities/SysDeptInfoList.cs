/*
 * A List of SysDeptInfoObject under its own name; it adds no members.
 */
using System.Collections.Generic;

namespace IxsaZo.Portal.BizEntities
{
    public class SysDeptInfoList : List<SysDeptInfoObject>
    {
    }
}
