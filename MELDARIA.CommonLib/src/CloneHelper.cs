/*
 * Deep-copies an object graph by binary-serializing it into a memory stream and deserializing it
 * back, so every object reachable from target must be serializable. A null target, or a runtime
 * type not marked serializable, yields null instead of a copy.
 */
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;


namespace MELDARIA.CommonLib
{
    /// <summary>
    /// オブジェクトを複製するためのヘルパー メソッドを保持します。
    /// </summary>
    public static class CloneHelper
    {
        #region Methods

        //*********************************************************************
        /// <summary>
        /// 指定した型の値を複製します。
        /// </summary>
        /// <typeparam name="T">
        /// 複製する値の型。
        /// </typeparam>
        /// <param name="target">
        /// 複製するインスタンス。
        /// </param>
        /// <returns>
        /// 複製した値。
        /// </returns>
        //*********************************************************************
        public static T SerializableClone<T>(T target)
            where T : class
        {
            if (target == null)
                return default(T);

            var type = target.GetType();
            // Only the root type is checked here; a non-serializable object deeper in the graph
            // makes Serialize throw.
            if (!type.IsSerializable)
                return default(T);

            using (var stream = new MemoryStream())
            {
                var serialize = new BinaryFormatter();
                serialize.Serialize(stream, target);

                // Rewinds so Deserialize reads from the first byte that was written.
                stream.Seek(0, SeekOrigin.Begin);
                return serialize.Deserialize(stream) as T;
            }
        }

        #endregion
    }
}
