/*
 * Serializable base carrying a UniqueId and an empty virtual DataSave for subclasses to override.
 */
using CyvaZa;
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace GuiDB
{
    [Serializable]
    public class DbElementType
    {
        public string UniqueId = "xxxx";

        public virtual void DataSave(BinaryWriter binaryWriter)
        {
        }
    }
}
