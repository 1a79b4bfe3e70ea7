using UnityEngine;
using System.Collections.Generic;

/// Integer helpers.
public static class IntUtility
{
	/// The bytes BinaryReader.ReadString reads as a length: 7 bits a byte, low bits first, high
	/// bit set while more bytes follow.
	public static byte[] Convert7BitEncodedInt(int value)
	{
		List<byte> bytes = new List<byte>();
		uint v = (uint)value;
		while (v >= 0x80)
		{
			bytes.Add((byte)(v | 0x80));
			v >>= 7;
		}
		bytes.Add((byte)v);
		return bytes.ToArray();
	}
}
