/*
 * A List of ProductSortObject under its own name; it adds no members.
 */
using System.Collections.Generic;

namespace IxsaZo.Portal.BizEntities
{
    public class ProductSortList : List<ProductSortObject>
    {
    }
}
