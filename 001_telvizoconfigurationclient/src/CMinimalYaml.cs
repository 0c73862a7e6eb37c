using System;

namespace telvizo.configuration.client
{
    public class CMinimalYamlNode
    {
    }

    public class CMinimalYamlException : Exception
    {
    }
}
