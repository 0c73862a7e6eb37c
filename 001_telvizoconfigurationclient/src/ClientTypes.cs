namespace telvizo.configuration.client
{
    public enum ServiceStatusIconKind { Green, Red, Yellow, Orange }

    public enum ServiceScmErrorKind { None, NotInstalled, AccessDenied, Win32 }

    public enum enumEncryptionType { None, RecordLevel }
}
