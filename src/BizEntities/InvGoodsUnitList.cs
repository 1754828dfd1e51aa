/*
 * Adds nothing to List<InvGoodsUnitObject>; it gives that collection a named type.
 */
using System.Collections.Generic;

namespace IxsaZo.Portal.BizEntities
{
    public class InvGoodsUnitList : List<InvGoodsUnitObject>
    {
    }
}
