/*
 * Clones an object by writing it with DataContractSerializer into memory and reading it back. The
 * copy shares no references with the original, and only what that serializer writes is carried
 * over.
 */
using System.IO;
using System.Runtime.Serialization;

public static class DeepCopy
{
    public static T CreateCopy<T>(T obj)
    {        
        T copy = default(T);
        using (var stream = new MemoryStream())
        {
            //serialize it
            var serializer = new DataContractSerializer(typeof(T));
            serializer.WriteObject(stream, obj);
            // Rewinds the stream so ReadObject starts at the data just written.
            stream.Seek(0, 0);

            //deserialize it
            copy = (T)serializer.ReadObject(stream);
            stream.Close();
        }
        return copy;
    }
}
