/*
 * Saves and loads a slab calculation record as a versioned binary stream. SlabCal writes a version
 * integer and three strings, then three count-prefixed lists of TopPlateCal, BotPlateCal and
 * DbText items, each item writing itself through its own DataSave. TopPlateCal and BotPlateCal
 * each write a version 0 and an entry count before their fields. The reading constructors consume
 * the stream in exactly the order the writers produce it, so save and load must be changed
 * together, field for field. DbPara holds a single shared static value.
 */
using System;
using System.Collections.Generic;
using System.IO;
using CyvaZa;
using SharpDX;

namespace GuiDB
{
    [System.Serializable]
    public class SlabCal
    {
        public string Con;
        public string Rebar;
        /// <summary>
        /// Written first by CalSave; the reading constructor only recognises version 0.
        /// </summary>
        int Ver = 0;
        public string CalPath = "xxxx";
        public List<TopPlateCal> Tops = new List<TopPlateCal>();
        public List<BotPlateCal> Bots = new List<BotPlateCal>();
        public List<DbText> CalTexts = new List<DbText>();
        public SlabCal()
        {

        }

        /// <summary>
        /// Writes to SavePath when one is given, otherwise to CalPath. The CalPath field itself is
        /// stored in either case, so saving elsewhere does not change the stored path. Con and
        /// Rebar must be non-null, because BinaryWriter.Write rejects a null string.
        /// </summary>
        public void CalSave(string SavePath = null)
        {
            FileStream fileStream = null;
            if (SavePath == null)
            {
                fileStream = File.Create(CalPath);
            }
            else
            {
                fileStream = File.Create(SavePath);
            }
            BinaryWriter binaryWriter = new BinaryWriter(fileStream);
            try
            {
                binaryWriter.Write(Ver);

                binaryWriter.Write(CalPath);
                binaryWriter.Write(Con);
                binaryWriter.Write(Rebar);

                // Each list is prefixed by its count so the loader knows how many items follow; an
                // empty list writes only 0.
                binaryWriter.Write(Tops.Count);
                foreach (var top in Tops)
                {
                    top.DataSave(binaryWriter);
                }

                binaryWriter.Write(Bots.Count);
                foreach (var bot in Bots)
                {
                    bot.DataSave(binaryWriter);
                }

                binaryWriter.Write(CalTexts.Count);
                foreach (var text in CalTexts)
                {
                    text.DataSave(binaryWriter);
                }
            }
            finally
            {
                // Closing in finally releases the file even when an item's DataSave throws partway
                // through.
                fileStream.Close();
            }
        }

        /// <summary>
        /// Reads the layout CalSave writes, in the same order. For any version other than 0,
        /// nothing after the version is read, so the lists stay empty and CalPath keeps its
        /// default.
        /// </summary>
        public SlabCal(string path)
        {
            Int32 dataNum = 0;
            FileStream fileStream = new FileStream(path, FileMode.Open, FileAccess.Read);
            BinaryReader binaryReader = new BinaryReader(fileStream);
            int Ver = binaryReader.ReadInt32();
            if (Ver == 0)
            {


                CalPath = binaryReader.ReadString();
                Con = binaryReader.ReadString();
                Rebar = binaryReader.ReadString();

                dataNum = binaryReader.ReadInt32();
                for (int i = 0; i < dataNum; i++)
                {
                    Tops.Add(new TopPlateCal(binaryReader));
                }

                dataNum = binaryReader.ReadInt32();
                for (int i = 0; i < dataNum; i++)
                {
                    Bots.Add(new BotPlateCal(binaryReader));
                }
                dataNum = binaryReader.ReadInt32();
                for (int i = 0; i < dataNum; i++)
                {
                    CalTexts.Add(new DbText(binaryReader));
                }
            }
            fileStream.Close();
        }
    }




    [System.Serializable]
    public class TopPlateCal
    {
        public DbLine Line;
        /// <summary>
        /// There are always two slots, and the reading constructor fills them by index, so a stored
        /// count must not exceed 2.
        /// </summary>
        public string[] Texts = new string[2];
        public TopPlateCal()
        {
        }

        /// <summary>
        /// The parameterless constructor leaves Line and both strings null, and DataSave cannot
        /// write those; this constructor sets both strings to "0" and stores the line.
        /// </summary>
        public TopPlateCal(DbLine line)
        {
            Texts[0] = "0";
            Texts[1] = "0";
            Line = line;
        }
        /// <summary>
        /// Item layout is version 0, the string count, each string, then whatever Line.DataSave
        /// writes.
        /// </summary>
        public void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);//Ver
            binaryWriter.Write(Texts.Length);
            foreach (var text in Texts)
            {
                binaryWriter.Write(text);
            }
            Line.DataSave(binaryWriter);
        }
        public TopPlateCal(BinaryReader binaryReader)
        {
            var Ver = binaryReader.ReadInt32();
            if (Ver == 0)
            {
                Int32 dNum = binaryReader.ReadInt32();
                for (int i = 0; i < dNum; i++)
                {
                    Texts[i] = binaryReader.ReadString();
                }
                Line = new DbLine(binaryReader);

            }

        }

    }

    [System.Serializable]
    public class BotPlateCal
    {
        public DbText[] Texts = new DbText[2]; //编号：楼板编号_楼板材料_楼板面积
                                               // 楼板附加自重3.5Kn=D1

        public BotPlateCal()
        {
            Texts[0] = new DbText(new DbPt(0, 0, 0), 0, 6, "0", 0, 0, true, 0);
            Texts[1] = new DbText(new DbPt(0, 0, 0), 0, 6, "0", 0, 0, true, 0);
        }

        public void DataSave(BinaryWriter binaryWriter)
        {
            binaryWriter.Write(0);//Ver
            binaryWriter.Write(Texts.Length);
            foreach (var text in Texts)
            {
                text.DataSave(binaryWriter);
            }
        }
        /// <summary>
        /// This constructor does not run the parameterless one, so any slot past the stored count
        /// stays null instead of holding a default label.
        /// </summary>
        public BotPlateCal(BinaryReader binaryReader)
        {
            var Ver = binaryReader.ReadInt32();
            if (Ver == 0)
            {
                Int32 dNum = binaryReader.ReadInt32();
                for (int i = 0; i < dNum; i++)
                {
                    Texts[i] = new DbText(binaryReader);
                }

            }

        }

    }

    public static class DbPara
    {
        /// <summary>
        /// It is static and not readonly, so an assignment anywhere changes the value for every
        /// reader.
        /// </summary>
        public static int CPointDia = 50;
        
    }

}
