using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace TrafficRacerUtility {
    /// <summary>
    /// Writes and reads [Serializable] objects as binary files.
    /// </summary>
    public static class DataSerializer {

        /// <summary>
        /// append false replaces the file; true adds the object after what the file holds.
        /// </summary>
        public static void WriteToBinaryFile<T>(string filePath, T objectToWrite, bool append = false) {
            using (Stream stream = File.Open(filePath, append ? FileMode.Append : FileMode.Create)) {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                binaryFormatter.Serialize(stream, objectToWrite);
            }
        }

        /// <summary>
        /// Reads the first object of the file; a missing or unreadable file throws.
        /// </summary>
        public static T ReadFromBinaryFile<T>(string filePath) {
            using (Stream stream = File.Open(filePath, FileMode.Open)) {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                return (T)binaryFormatter.Deserialize(stream);
            }
        }
    }
}
