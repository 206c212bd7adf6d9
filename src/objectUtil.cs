/*
 * Adds a DeepCopy extension to every object. It serializes the object into a memory stream with
 * BinaryFormatter and deserializes it back. The object and everything it references must be
 * serializable, and the caller casts the returned object.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace aFrameEdit
{
    //DeepCopy拡張メソッドを持つクラス
    internal static class objectUtil
    {
        public static object DeepCopy(this object target)
        {
            object result;

            //BinaryFormatterを作成
            BinaryFormatter bf = new BinaryFormatter();
            //読み書きするメモリストリームを作成
            MemoryStream ms = new MemoryStream();
            // If serializing or deserializing throws, the stream is still closed and the exception
            // reaches the caller.
            try
            {
                //メモリストリームに書き込む
                bf.Serialize(ms, target);
                //メモリストリームを最初に戻す
                ms.Position = 0;
                //メモリストリームを読み込み、オブジェクトに変換
                result = bf.Deserialize(ms);
            }
            finally
            {
                //メモリストリームを閉じる
                ms.Close();
            }

            return result;
        }
    }
}
