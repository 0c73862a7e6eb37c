namespace telvizo.configuration.client
{
    /// <summary>
    /// Syslog severities (RFC 3164); LOG_UNKNOWN marks a message without a readable PRI.
    /// </summary>
    public enum SyslogPriorities
    {
        LOG_UNKNOWN = -1,
        LOG_EMERG = 0,
        LOG_ALERT = 1,
        LOG_CRIT = 2,
        LOG_ERR = 3,
        LOG_WARNING = 4,
        LOG_NOTICE = 5,
        LOG_INFO = 6,
        LOG_DEBUG = 7
    }

    /// <summary>
    /// Syslog facilities (RFC 3164 codes); LOG_UNKNOWN marks a message without a readable PRI.
    /// </summary>
    public enum SyslogFacilities
    {
        LOG_UNKNOWN = -1,
        LOG_KERN = 0,
        LOG_USER = 1,
        LOG_MAIL = 2,
        LOG_DAEMON = 3,
        LOG_AUTH = 4,
        LOG_SYSLOG = 5,
        LOG_LPR = 6,
        LOG_NEWS = 7,
        LOG_UUCP = 8,
        LOG_CRON = 9,
        LOG_LOCAL0 = 16,
        LOG_LOCAL1 = 17,
        LOG_LOCAL2 = 18,
        LOG_LOCAL3 = 19,
        LOG_LOCAL4 = 20,
        LOG_LOCAL5 = 21,
        LOG_LOCAL6 = 22,
        LOG_LOCAL7 = 23
    }
}
