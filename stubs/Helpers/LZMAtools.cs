// Stand-in for the LZMAtools helper: .lzma data (5 property bytes, 8-byte size, stream) decoded with SharpCompress.
using System;
using System.IO;
using SharpCompress.Compressors.LZMA;

public static class LZMAtools
{
	const int HeaderSize = 13;

	public static byte[] DecompressLZMAByteArrayToByteArray(byte[] inByteArray)
	{
		if (inByteArray == null || inByteArray.Length < HeaderSize)
			throw new ArgumentException("Not LZMA data: the 13-byte header is missing.", nameof(inByteArray));
		var properties = new byte[5];
		Array.Copy(inByteArray, 0, properties, 0, 5);
		long outSize = BitConverter.ToInt64(inByteArray, 5);
		if (!BitConverter.IsLittleEndian)
			outSize = System.Buffers.Binary.BinaryPrimitives.ReverseEndianness(outSize);
		using var input = new MemoryStream(inByteArray, HeaderSize, inByteArray.Length - HeaderSize, false);
		using var lzma = LzmaStream.Create(properties, input, inByteArray.Length - HeaderSize, outSize, false);
		using var output = outSize > 0 && outSize < int.MaxValue ? new MemoryStream((int)outSize) : new MemoryStream();
		lzma.CopyTo(output);
		return output.ToArray();
	}
}
