/*
 * Gives a list of EquipMoveDetailObject its own type, adding no members.
 */
using System.Collections.Generic;

namespace IxsaZo.Portal.BizEntities
{
    public class EquipMoveDetailList : List<EquipMoveDetailObject>
    {
    }
}
