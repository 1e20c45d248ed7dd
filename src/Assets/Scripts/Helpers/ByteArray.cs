using System.IO;

public class ByteArray
{
	private MemoryStream stream;
	private BinaryWriter writer;
	
	public ByteArray()
	{
		stream = new MemoryStream();
		writer = new BinaryWriter(stream);
	}
	
	
	public void writeByte(byte value)
	{
		writer.Write(value);
	}
	
	
	public byte[] GetAllBytes()
	{
	    byte[] arrOut = new byte[stream.Length];
		
	    // Rewind first, because writing leaves Position at the end and Read would return nothing.
	    stream.Position = 0;
	    stream.Read(arrOut, 0, arrOut.Length);
		
		return arrOut;
	}
}
