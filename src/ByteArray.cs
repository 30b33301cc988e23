/*
 * Collects bytes written one at a time into a memory stream and returns everything written so far
 * as a new array.
 */
using System.IO;

public class ByteArray {
	
	private MemoryStream stream;
	private BinaryWriter writer;
	
	public ByteArray() {
		stream = new MemoryStream();
		writer = new BinaryWriter(stream);
	}
	
	public void WriteByte(byte value){
		writer.Write(value);
	}
	
	public byte[] GetAllBytes() {
		byte[] buffer = new byte[stream.Length];	
					
		stream.Position=0;
		stream.Read(buffer,0,buffer.Length);
 		return buffer;
	}
}
