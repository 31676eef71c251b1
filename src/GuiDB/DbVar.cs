/*
 * Defines named int and double parameters bound to an owning element; setting Value re-activates
 * that owner. Each saves as version 0, name, value, and the reader constructors consume the same
 * sequence. DbEnum adds nothing and reads the DbInt format.
 */
using System;
using System.IO;

namespace GuiDB
{
    /// <summary>
    /// 图元的整数参数（关联参数）：名称 + 值，值被修改后所属图元重新激活（重新生成图形）
    /// </summary>
    [Serializable]
    public class DbInt
    {
        private int value;

        /// <summary>
        /// 参数名称
        /// </summary>
        public string Name { get; set; } = "xxxx";

        /// <summary>
        /// 所属图元
        /// </summary>
        public DbElement Owner;

        /// <summary>
        /// 参数值，修改后所属图元重新激活
        /// </summary>
        public int Value
        {
            get { return value; }
            // Each assignment triggers Owner.Activate, so Owner must be set first; the
            // constructors write the field directly and never activate.
            set { this.value = value; Owner.Activate(); }
        }

        public DbInt(string name, int val, DbElement owner)
        {
            Name = name;
            value = val;
            Owner = owner;
        }

        public DbInt(BinaryReader binaryReader, DbElement owner)
        {
            Owner = owner;
            // For a version other than 0 only the version int is consumed, and Name stays "xxxx"
            // with value 0.
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                Name = binaryReader.ReadString();
                value = binaryReader.ReadInt32();
            }
        }

        public void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);      //版本
            binaryWriter.Write(Name);
            // The backing field is written, so saving never triggers Activate.
            binaryWriter.Write(value);
        }
    }

    /// <summary>
    /// 图元的实数参数（关联参数）：名称 + 值，值被修改后所属图元重新激活
    /// </summary>
    [Serializable]
    public class DbDouble
    {
        private double value;

        /// <summary>
        /// 参数名称
        /// </summary>
        public string Name { get; set; } = "xxxx";

        /// <summary>
        /// 所属图元
        /// </summary>
        public DbElement Owner;

        /// <summary>
        /// 参数值，修改后所属图元重新激活
        /// </summary>
        public double Value
        {
            get { return value; }
            // As with DbInt, every assignment re-activates a non-null Owner.
            set { this.value = value; Owner.Activate(); }
        }

        public DbDouble(string name, double val, DbElement owner)
        {
            Name = name;
            value = val;
            Owner = owner;
        }

        public DbDouble(BinaryReader binaryReader, DbElement owner)
        {
            Owner = owner;
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                Name = binaryReader.ReadString();
                value = binaryReader.ReadDouble();
            }
        }

        public void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);      //版本
            binaryWriter.Write(Name);
            binaryWriter.Write(value);
        }
    }

    /// <summary>
    /// 图元的枚举参数：按枚举的整数值存放（存取格式同 DbInt），旧版本梁文件里的材料、连接方式
    /// </summary>
    [Serializable]
    public class DbEnum : DbInt
    {
        /// <summary>
        /// The base reader runs unchanged, so an enum parameter is stored exactly like an int.
        /// </summary>
        public DbEnum(BinaryReader binaryReader, DbElement owner) : base(binaryReader, owner)
        {
        }
    }
}
