/*
 * Holds a beam cross-section definition: a numeric Type code plus six integer dimensions. It can
 * be written to and read from a binary stream. The constructor names the section from the code.
 * From the stored values it can build a section label, count the dimensions that are set, give a
 * width and compare against another section by value. DataSave and DataLoad must keep the same
 * field order, because the stream carries no field names.
 */
using System;
using System.IO;

namespace GuiDB
{
    [Serializable]
    public class GuiBeamType : DbElementType
    {
        /// <summary>
        /// Kept when the constructor gets a Type it has no branch for, such as 3, and by the
        /// parameterless constructor.
        /// </summary>
        public string Name = "xxxx";

        /// <summary>
        /// Code that picks the naming branch in the constructor, the label format in GetSecName and
        /// the width source in GetBeamWidth.
        /// </summary>
        public int Type;
        public int B;
        public int H;
        public int U;
        public int T;
        public int D;
        public int F;

        /// <summary>
        /// Every instance gets a fresh GUID string, so two sections built from identical values
        /// still carry different ids.
        /// </summary>
        public GuiBeamType()
        {
            UniqueId = Guid.NewGuid().ToString();
        }

        public GuiBeamType(int type, int b, int h,
            int u, int t, int d, int f)
        {
            UniqueId = Guid.NewGuid().ToString();

            Type = type;
            B = b;
            H = h;
            U = u;
            T = t;
            D = d;
            F = f;

            // Types 30 and 31 get the same name. Types named here differ from those GetSecName
            // formats, so a section can get a label while keeping the placeholder name.
            if (Type == 1)
            {
                Name = "混凝土梁-矩形";
            }
            else if (Type == 31 || Type == 30)
            {
                Name = "混凝土梁-矩形变截面梁";
            }
            else if (Type == 2)
            {
                Name = "钢梁-焊接H形";
            }
            else if (Type == 18)
            {
                Name = "钢梁-焊接箱形";
            }
            else if (Type == 26)
            {
                Name = "型钢混凝土梁-矩形内H形钢";
            }
            else if (Type == 39)
            {
                Name = "钢梁-热轧工字钢";
            }
            else if (Type == 40)
            {
                Name = "钢梁-热轧槽钢";
            }
        }

        public override void DataSave(BinaryWriter binaryWriter)
        {
            // Leading 0 is read back by DataLoad as the format version. DataLoad only reads the
            // fields below when that value is 0.
            binaryWriter.Write(0);

            binaryWriter.Write(UniqueId);
            binaryWriter.Write(Name);

            binaryWriter.Write(Type);

            binaryWriter.Write(B);
            binaryWriter.Write(H);
            binaryWriter.Write(U);
            binaryWriter.Write(T);
            binaryWriter.Write(D);
            binaryWriter.Write(F);
        }

        public void DataLoad(BinaryReader binaryReader)
        {
            // For any version other than 0, only this int is consumed and every field keeps its
            // previous value.
            int version = binaryReader.ReadInt32();
            if (version == 0)
            {
                UniqueId = binaryReader.ReadString();
                Name = binaryReader.ReadString();

                Type = binaryReader.ReadInt32();

                B = binaryReader.ReadInt32();
                H = binaryReader.ReadInt32();
                U = binaryReader.ReadInt32();
                T = binaryReader.ReadInt32();
                D = binaryReader.ReadInt32();
                F = binaryReader.ReadInt32();
            }
        }

        /// <summary>
        /// Counts how many of the six dimensions are nonzero, giving 0 to 6; Type is not counted.
        /// For example, B=300 and H=600 with the rest 0 gives 2.
        /// </summary>
        public int GetNotZeroParaNum()
        {
            int num = 0;
            if(B != 0)
            {
                num += 1;
            }
            if(H != 0)
            {
                num += 1;
            }
            if(U != 0)
            {
                num += 1;
            }
            if(T != 0)
            {
                num += 1;
            }
            if(D != 0)
            {
                num += 1;
            }
            if (F != 0)
            {
                num += 1;
            }
            return num;
        }

        /// <summary>
        /// Returns null for any Type without a branch, for example 5 or 33. For Type 1 with B=250
        /// and H=500 the label is "250x500".
        /// </summary>
        public string GetSecName()
        {
            string secName = null;
            if (Type == 1)
            {
                secName = B.ToString() + "x" + H.ToString();
            }
            else if (Type == 2)
            {
                // Dimensions appear in the order H, U, B, F, not in field order.
                secName = "H" + H.ToString() + "x" + U.ToString() + "x" + B.ToString() + "x" + F.ToString();
            }
            else if (Type == 3)
            {
                secName = D.ToString();
            }
            else if (Type == 4)
            {
                secName = B.ToString();
            }
            else if (Type == 9)
            {
                secName = B.ToString() + "x" + H.ToString() + "x" + D.ToString()
                    + "x" + F.ToString() + "x" + U.ToString() + "x" + T.ToString();
            }
            else if (Type == 10 || Type == 11 || Type == 12 || Type == 13)
            {
                secName = B.ToString() + "x" + H.ToString() + "x" + D.ToString() + "x" + F.ToString();
            }
            else if (Type == 14 || Type == 15 || Type == 16 || Type == 17)
            {
                secName = B.ToString() + "x" + H.ToString() + "x" + U.ToString() + "x" + D.ToString() + "x" + F.ToString();
            }
            else if (Type == 18)
            {
                secName = "口" + H.ToString() + "x" + B.ToString() + "x" + F.ToString() + "x" + U.ToString();
            }
            else if (Type == 19 || Type == 25)
            {
                // The second number is D minus twice T. For example, D=219 and T=8 gives
                // "219-203".
                secName = D.ToString() + "-" + (D - 2 * T).ToString();
            }
            else if (Type == 26)
            {
                secName = B.ToString() + "x" + H.ToString() + "-" + T.ToString() + "x" + D.ToString() + "x" + U.ToString()
                    + "x" + F.ToString();
            }
            else if (Type == 27)
            {
                secName = B.ToString() + "x" + H.ToString() + "-" + T.ToString() + "x" + U.ToString() + "x" + F.ToString()
                    + "x" + D.ToString();
            }
            else if (Type == 28)
            {
                secName = U.ToString() + "x" + T.ToString() + "x" + F.ToString() + "x" + D.ToString();
            }
            else if (Type == 29)
            {
                secName = B.ToString() + "x" + H.ToString() + "-" + D.ToString() + "x" + F.ToString()
                    + "x" + U.ToString() + "x" + T.ToString();
            }
            else if (Type == 30 || Type == 31)
            {
                secName = B.ToString() + "x" + H.ToString() + "/" + T.ToString();
            }
            else if (Type == 32)
            {
                secName = B.ToString() + "x" + H.ToString() + "-" + D.ToString() + "x" + F.ToString()
                    + "x" + U.ToString() + "x" + T.ToString();
            }
            else if (Type == 34)
            {
                secName = B.ToString() + "-" + T.ToString() + "x" + D.ToString() + "x" + U.ToString() + "x" + F.ToString();
            }
            else if (Type == 39)
            {
                secName = "HN" + H.ToString() + "x" + U.ToString();
            }
            else if(Type == 40)
            {
                // Integer division drops the remainder. For example, H=205 gives "C20".
                secName = "C" + (H / 10).ToString();
            }
            else if(Type == 41)
            {
                secName = D.ToString() + "-" + (D - 2 * T).ToString();
            }
            return secName;
        }

        /// <summary>
        /// Type 2 takes its width from U. Every other Type, Type 1 included, returns B.
        /// </summary>
        public int GetBeamWidth()
        {
            if(Type == 1)
            {
                return B;
            }
            else if(Type == 2)
            {
                return U;
            }
            return B;
        }

        /// <summary>
        /// Compares by value: Name, Type and all six dimensions. UniqueId is left out, so two
        /// separately created instances can match. bType must not be null because its members are
        /// read directly.
        /// </summary>
        public bool IfSame(GuiBeamType bType)
        {
            if(Name == bType.Name && Type == bType.Type && B == bType.B && H == bType.H && U == bType.U && T == bType.T
                && D == bType.D && F == bType.F)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
    }
}
