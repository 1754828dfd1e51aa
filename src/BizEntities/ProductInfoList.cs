/*
 * Adds nothing to List<ProductInfoObject>; it gives that collection a named type.
 */
using System.Collections.Generic;

namespace IxsaZo.Portal.BizEntities
{
    public class ProductInfoList : List<ProductInfoObject>
    {
    }
}
