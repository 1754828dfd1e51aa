/*
 * A List of SysRightObject under its own name; it adds no members.
 */
using System.Collections.Generic;

namespace IxsaZo.Portal.BizEntities
{
    public class SysRightList : List<SysRightObject>
    {
    }
}
