/*
 * Adds nothing to List<EquipStatusObject>; it gives that collection a named type.
 */
using System.Collections.Generic;

namespace IxsaZo.Portal.BizEntities
{
    public class EquipStatusList : List<EquipStatusObject>
    {
    }
}
