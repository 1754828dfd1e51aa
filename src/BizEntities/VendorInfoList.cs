/*
 * A List of VendorInfoObject under its own name; it adds no members.
 */
using System.Collections.Generic;

namespace IxsaZo.Portal.BizEntities
{
    public class VendorInfoList : List<VendorInfoObject>
    {
    }
}
