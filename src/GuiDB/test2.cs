/*
 * Defines test2, a DbElement with the same rectangle model and storage layout as test. It has one
 * anchor in ConPts and a width and height in IntParams. Activate turns these into four edge lines
 * and an element area. Transform copies are new test2 objects built from a moved, rotated or
 * mirrored anchor and then activated. Saving writes the type name, version 0, the common block and
 * the parameters, and loading reads from the version onward.
 */
using CyvaZa;
using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;

namespace GuiDB
{
    [Serializable]
    public class test2 : DbElement
    {
        /// <summary>
        /// Position matters: index 0 holds the width, index 1 the height.
        /// </summary>
        public ObservableCollection<DbInt> IntParams = new ObservableCollection<DbInt>();

        /// <summary>
        /// Creates an empty element with only a UniqueId. ConPts and IntParams stay empty until
        /// DataLoad adds to them, so Activate cannot run before that.
        /// </summary>
        public test2()
        {
            this.UniqueId = Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Stores a copy of the anchor and the two size parameters. Lines appear only after
        /// Activate.
        /// </summary>
        public test2(DbPt pt, int width, int height)
        {
            this.UniqueId = Guid.NewGuid().ToString();
            this.ConPts.Add(new DbPt(pt.X, pt.Y));
            this.IntParams.Add(new DbInt("宽度", width, this));
            this.IntParams.Add(new DbInt("高度", height, this));
        }

        public override void DataSave(BinaryWriter binaryWriter)
        {
            // Written ahead of the version, while DataLoad begins at the version, so the reading
            // side must read this name first.
            binaryWriter.Write(this.GetType().ToString());
            binaryWriter.Write(0);

            this.PubSave(binaryWriter);

            binaryWriter.Write(IntParams.Count);
            foreach (var param in IntParams)
            {
                param.DataSave(binaryWriter);
            }
        }

        public override void DataLoad(BinaryReader binaryReader)
        {
            int ver = binaryReader.ReadInt32();
            if (ver == 0)
            {
                // The fields up to the Hatchs loop mirror the common block written by PubSave and
                // must follow its order exactly.
                binaryReader.ReadInt32();      //PubSave 的版本
                this.UniqueId = binaryReader.ReadString();
                this.IfShow = binaryReader.ReadBoolean();
                this.IfBeSel = binaryReader.ReadBoolean();
                this.IfBeLock = binaryReader.ReadBoolean();
                this.Ang = binaryReader.ReadDouble();
                this.ViewSc = binaryReader.ReadInt32();
                this.EleArea = new DbEleArea(binaryReader);


                // These collections are appended to rather than cleared, unlike IntParams below.
                int conCount = binaryReader.ReadInt32();
                for (int i = 0; i < conCount; i++)
                {
                    this.ConPts.Add(new DbPt(binaryReader));
                }

                conCount = binaryReader.ReadInt32();
                for (int i = 0; i < conCount; i++)
                {
                    this.Lines.Add(new DbLine(binaryReader));
                }

                conCount = binaryReader.ReadInt32();
                for (int i = 0; i < conCount; i++)
                {
                    this.Texts.Add(new DbText(binaryReader));
                }

                conCount = binaryReader.ReadInt32();
                for (int i = 0; i < conCount; i++)
                {
                    this.Circles.Add(new DbCircle(binaryReader));
                }

                conCount = binaryReader.ReadInt32();
                for (int i = 0; i < conCount; i++)
                {
                    this.Hatchs.Add(new DbHatch(binaryReader));
                }

                IntParams.Clear();
                conCount = binaryReader.ReadInt32();
                for (int i = 0; i < conCount; i++)
                {
                    IntParams.Add(new DbInt(binaryReader, this));
                }
            }
        }

        public override void Activate()
        {
            this.Lines.Clear();

            this.Texts.Clear();

            // Example: anchor (10,10), w 100, h 50 gives corners (10,10), (110,10), (110,60) and
            // (10,60), walked in that order and closed back at the anchor.
            DbLine line1 = new DbLine(this.ConPts[0], this.ConPts[0].Move(this.IntParams[0].Value, 0), 9);
            DbLine line2 = new DbLine(this.ConPts[0].Move(this.IntParams[0].Value, 0), this.ConPts[0].Move(this.IntParams[0].Value, this.IntParams[1].Value), 9);
            DbLine line3 = new DbLine(this.ConPts[0].Move(this.IntParams[0].Value, this.IntParams[1].Value), this.ConPts[0].Move(0, this.IntParams[1].Value), 9);
            DbLine line4 = new DbLine(this.ConPts[0].Move(0, this.IntParams[1].Value), this.ConPts[0], 9);
            this.Lines.Add(line1);
            this.Lines.Add(line2);
            this.Lines.Add(line3);
            this.Lines.Add(line4);

            // The integer cast drops the fraction of the anchor-to-opposite-corner distance before
            // it is handed to DbEleArea.
            this.EleArea = new DbEleArea(this.ConPts[0], (int)CyvaZa.GMath.Distance(this.ConPts[0],
                this.ConPts[0].Move(this.IntParams[0].Value, this.IntParams[1].Value)));
        }

        public override DbElement BackDbEle_s(double X, double Y)
        {
            // The copy moves by (X, Y) only when the anchor's Status is 1. Any other status keeps
            // the anchor where it was.
            DbPt pt = this.ConPts[0].Status == 1 ?
                this.ConPts[0].Move(X, Y) :
                this.ConPts[0];

            var test = new test2(pt, this.IntParams[0].Value, this.IntParams[1].Value);
            test.Activate();
            return test;
        }

        /// <summary>
        /// Rotates the anchor about pt by ang and rebuilds the rectangle from it with unchanged
        /// width and height.
        /// </summary>
        public override DbElement BackDbEle_r(DbPt pt, double ang)
        {
            DbPt newPt = this.ConPts[0].Rotate(pt, ang);

            var test = new test2(newPt, this.IntParams[0].Value, this.IntParams[1].Value);
            test.Activate();
            return test;
        }

        /// <summary>
        /// Reflects the anchor across the line, then rebuilds and activates a new element with the
        /// same sizes.
        /// </summary>
        public override DbElement BackDbEle_m(DbLine line)
        {
            DbPt newPt = this.ConPts[0].Mirror(line);

            var test = new test2(newPt, this.IntParams[0].Value, this.IntParams[1].Value);
            test.Activate();
            return test;
        }

        /// <summary>
        /// No tip texts are provided; both outputs are null.
        /// </summary>
        public override void EleTips(out string str1, out string str2)
        {
            str1 = null;
            str2 = null;
        }
    }
}
