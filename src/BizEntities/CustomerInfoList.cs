/*
 * Gives a list of CustomerInfoObject its own type, adding no members.
 */
using System.Collections.Generic;

namespace IxsaZo.Portal.BizEntities
{
    public class CustomerInfoList : List<CustomerInfoObject>
    {
    }
}
