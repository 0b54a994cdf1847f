namespace Ixberex
{
    /// <summary>
    /// The code of a credit server reply; the texts are those of CreditDefine.
    /// </summary>
    public enum CreditResponseDataCode
    {
        CODE_OK = 0,
        CODE_ERR = 1,
        CODE_ERR_PARAM = 2,
        CODE_ERR_SIGN = 3,
        CODE_ERR_SERVER = 4,
        CODE_MISSION_SIGNED = 101,
        CODE_MISSION_GLOBAL_COUNT = 102,
        CODE_MISSION_DAILY_COUNT = 103,
        CODE_MISSION_DAYS_INTERVAL = 104,
        CODE_MISSION_MINUTES_INTERVAL = 105,
        CODE_MISSION_DAILY_BONUS = 106,
        CODE_MISSION_BONUS_MAX = 107,
        CODE_MULTIPLY_TWICE = 201,
        CODE_MULTIPLY_TIMEOUT = 202,
        CODE_MULTIPLY_UNSUPPORTED = 203,
        CODE_MULTIPLY_TOO_BIG = 204,
        CODE_MULTIPLY_ZERO_BONUS = 205,
    }
}
