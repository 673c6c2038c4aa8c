namespace Infragistics
{
	/// <summary>
	/// Describes a text encoding that converts between characters and bytes.
	/// </summary>
	public interface IEncoding
	{
		char FallbackCharacter { get; }
		int CodePage { get; }
		string Name { get; }
		int GetChars(byte[] bytes, int byteIndex, int byteCount, char[] chars, int charIndex);
		int GetMaxByteCount(int charCount);
		int GetMaxCharCount(int byteCount);
		int GetCharCount(byte[] bytes, int index, int count);
		int GetByteCount(char[] chars, int index, int count);
		int GetBytes(char[] chars, int charIndex, int charCount, byte[] bytes, int byteIndex);
	}
}
