/*
 * Exception type that carries a settings validation message to callers.
 */
namespace Lorletor.Utils.XML
{
    using System;

    public class SettingsValidationException
        : Exception
    {
        public SettingsValidationException(string msg)
            : base(msg)
        {
        }
    }
}
