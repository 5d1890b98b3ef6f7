/*
 * Converts labelled masks to and from a run-length form stored as a byte array of 32-bit counts.
 * Encoding makes one pass over the whole mask per label, and decoding replays those passes in
 * order, so both sides must use the same FlagNum.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dorderix.Xml;


namespace VM.ModuleControl
{
    public class CompressMaskData : BaseNode
    {



        /// <summary>
        /// The methods here take their data as parameters and never read or write this field.
        /// </summary>
        public byte[] compressMask;


        /// <summary>
        /// Decodes NormalToCompressMask output back to one byte per pixel: label 1..FlagNum, or 0
        /// where no label applies.
        /// </summary>
        protected byte[] CompressToNormalMask(byte[] compressMask, int FlagNum)
        {

            //压缩算法中第一个数是0 所以byte数组得偶数中的数是0  奇数是1



            int[] unCompressList = new int[compressMask.Length / 4];


            // A length that is not a multiple of 4 makes this throw, because the int array holds
            // only Length/4 counts.
            Buffer.BlockCopy(compressMask, 0, unCompressList, 0, compressMask.Length);

            List<int[]> tempList = new List<int[]>();

            int lenght = 0;

            for (int i = 0; i < unCompressList.Length; i++)
            {
                lenght += unCompressList[i];
            }

            // Every label pass covers every pixel, so the runs sum to FlagNum times the pixel
            // count.
            lenght = lenght / FlagNum;

            byte[] unCompress = new byte[lenght];


            bool isStartIndexOne = false;
            int Index = 0;
            byte byteIndex = 1;
            for (int i = 0; i < unCompressList.Length; i++)
            {

                if (isStartIndexOne)
                {
                    for (int j = 0; j < unCompressList[i]; j++)
                    {
                        unCompress[j + Index] = byteIndex;
                    }
                }

                // A run that reaches the pixel count closes the current label; the next run starts
                // the next label at pixel 0 with an off run. For example, runs [1,2,1] with
                // FlagNum 1 give length 4 and decode to [0,1,1,0].
                if (Index + unCompressList[i] == lenght)
                {
                    isStartIndexOne = false;
                    Index = 0;
                    byteIndex++;
                }
                else
                {
                    Index += unCompressList[i];
                    isStartIndexOne = !isStartIndexOne;
                }
            }


            return unCompress;

        }




        protected byte[] NormalToCompressMask(byte[] otherMask, int FlagNum)
        {

            List<int> tempList = new List<int>();

            for (int i = 1; i <= FlagNum; i++)
            {
                bool isOne = false;
                int tempIndex = 0;
                for (int j = 0; j < otherMask.Length; j++)
                {
                    // Values above 10 count as value minus 10, so 11 is encoded as label 1 and
                    // decodes as 1.
                    int nIndex = otherMask[j] > 10 ? otherMask[j] - 10 : otherMask[j];
                    // Each switch between matching and not matching i closes a run, and the first
                    // run counts non-matching pixels (0 if the mask starts with i). For example,
                    // [0,1,1,0] with FlagNum 1 gives [1,2,1].
                    if ((nIndex == i) != isOne)
                    {
                        //计算数量加入 list
                        isOne = !isOne;
                        tempList.Add(tempIndex);
                        tempIndex = 0;
                    }
                    tempIndex++;
                }
                tempList.Add(tempIndex);
            }
            int[] unCompurlist = tempList.ToArray();
            byte[] compurlist = new byte[(unCompurlist.Length * 4)];


            // Counts are copied in the machine's byte order, four bytes each.
            Buffer.BlockCopy(unCompurlist, 0, compurlist, 0, compurlist.Length);

            return compurlist;
        }


    }







}
