/*
 * Task item subclass that adds nothing to CreditTaskItemBase's behaviour.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Ixberex
{
    public class CreditAchieveItemBase : CreditTaskItemBase
    {
    }
}
