/*
 * A List of SysParamObject under its own name; it adds no members.
 */
using System.Collections.Generic;

namespace IxsaZo.Portal.BizEntities
{
    public class SysParamList : List<SysParamObject>
    {
    }
}
