/*
 * Declares an empty handler type that is marked obsolete in favour of CreditTaskHandler.
 */
using System;
using SydaTia.Game;

namespace Ixberex
{
    [Obsolete("Use CreditTaskHandler instead.")]
    public class CreditAchievementHandler
    {

    }
}
