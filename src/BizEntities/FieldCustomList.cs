/*
 * Adds nothing to List<FieldCustomObject>; it gives that collection a named type.
 */
using System.Collections.Generic;

namespace IxsaZo.Portal.BizEntities
{
    public class FieldCustomList : List<FieldCustomObject>
    {
    }
}
