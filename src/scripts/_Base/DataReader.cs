/*
 * Reads a whole data file into memory, then hands a reader over those bytes, together with the
 * caller's parameters, to the parse delegate. A missing file only logs an error, so parse is not
 * called and the caller gets no other signal.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace dradevan.Data
{
    /// <summary>
    /// 读编辑器存的二进制数据(.btb)：关卡 StreamStage/、物件组 StreamDiWu/
    /// </summary>
    public class DataReader
    {
        public delegate void ParseStream(BinaryReader r, List<object> listParam);

        /// <summary>
        /// 读文件，交给parse解析；mono是发起读取的对象
        /// </summary>
        public static void Load(string path, MonoBehaviour mono, ParseStream parse, List<object> listParam)
        {
            if (!File.Exists(path))
            {
                dradevan.Tools.Debug.LogError("no data file: " + path);
                return;
            }
            using (BinaryReader r = new BinaryReader(new MemoryStream(File.ReadAllBytes(path))))
            {
                parse(r, listParam);
            }
        }
    }
}
