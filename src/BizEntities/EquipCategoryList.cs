/*
 * Gives a list of EquipCategoryObject its own type, adding no members.
 */
using System.Collections.Generic;

namespace IxsaZo.Portal.BizEntities
{
    public class EquipCategoryList : List<EquipCategoryObject>
    {
    }
}
