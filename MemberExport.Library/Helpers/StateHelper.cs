using System;
using System.IO;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using MemberExport.Library.DAL;
using MemberExport.Library.Model;
using Newtonsoft.Json;

namespace MemberExport.Library.Helpers
{
    public class StateHelper 
    {
        /// <summary>
        /// Gets the name of the stored state.
        /// </summary>
        /// <param name="stateIdentifier">The state identifier.</param>
        /// <returns></returns>
        public static string GetStoredStateName(Guid stateIdentifier)
        {
            return State.GetStoredStateName(stateIdentifier);
        }

        /// <summary>
        /// Gets the state.
        /// </summary>
        /// <param name="stateIdentifier">The state identifier.</param>
        /// <returns></returns>
        public static ExportModel GetState(Guid stateIdentifier)
        {
            // try to load the state
            string base64ExportModel = State.LookupState(stateIdentifier);
            if (string.IsNullOrWhiteSpace(base64ExportModel))
                return null;

            // The stored value is a binary-serialised JSON string; it is unwrapped first, then
            // parsed as the model.
            return JsonConvert.DeserializeObject<ExportModel>(DeserializeBase64(base64ExportModel).ToString());
        }

        /// <summary>
        /// Persists the state.
        /// </summary>
        /// <param name="stateIdentifier">The state identifier.</param>
        /// <param name="model">The model.</param>
        public static void PersistState(Guid stateIdentifier,
            ExportModel model,
            string icon,
            string saveAs)
        {
            // The model goes to JSON first so only a plain string is ever binary-serialised,
            // matching the string-only binder used when reading.
            string base64 = SerializeBase64(JsonConvert.SerializeObject(model));
            State.SaveState(stateIdentifier, saveAs, icon, base64);
        }

        /// <summary>
        /// Serializes the base64.
        /// </summary>
        /// <param name="o">The object to serialize.</param>
        /// <returns></returns>
        public static string SerializeBase64(object o)
        {
            byte[] bytes;
            using (MemoryStream memoryStream = new MemoryStream())
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();

                binaryFormatter.Serialize(memoryStream, o);
                // GetBuffer returns the whole internal buffer, which can be longer than the data
                // written.
                bytes = memoryStream.GetBuffer();
            }
            return bytes.Length + ":" + Convert.ToBase64String(bytes, 0, bytes.Length, Base64FormattingOptions.None);
        }

        /// <summary>
        /// Deserializes the base64.
        /// </summary>
        /// <param name="s">The string to deserialize.</param>
        /// <returns></returns>
        public static object DeserializeBase64(string s)
        {
            int ix = s.IndexOf(':');
            int length = Convert.ToInt32(s.Substring(0, ix));
            using (var memoryStream = new MemoryStream(Convert.FromBase64String(s.Substring(ix + 1)), 0, length))
            {
                BinaryFormatter binaryFormatter = new BinaryFormatter();
                // Restricts deserialisation to System.String so stored state cannot bring in other
                // types.
                binaryFormatter.Binder = new StringOnlyBinder();
                return binaryFormatter.Deserialize(memoryStream);
            }
        }

        /// <summary>
        /// Only allows plain strings to be read from a stored state.
        /// </summary>
        private sealed class StringOnlyBinder : SerializationBinder
        {
            /// <summary>
            /// Any type other than string throws, which aborts the whole read.
            /// </summary>
            public override Type BindToType(string assemblyName, string typeName)
            {
                if (typeName == typeof(string).FullName)
                    return typeof(string);
                throw new SerializationException("Unexpected type in stored state: " + typeName);
            }
        }
    }
}
