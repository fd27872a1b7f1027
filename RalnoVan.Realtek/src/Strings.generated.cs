/// <summary>
/// DecodeString forwards to one shared XorDecoder, which XORs each character with the key, cut to
/// 16 bits by the char cast. Because XOR undoes itself, applying the same key twice gives back the
/// input.
/// </summary>
sealed class StringDecoder
{
	private sealed class XorDecoder
	{
		public static readonly XorDecoder Instance = new XorDecoder();

		private XorDecoder() { }

		public string Decode(string encryptedString, int key)
		{
			var strLength = encryptedString.Length;
			unchecked
			{
				for (var i = 0; i < strLength; i += 0x01)
				{
					var encChArr = encryptedString.ToCharArray();
					encChArr[i] = (char)(encChArr[i] ^ key);
					encryptedString = new string(encChArr);
				}
			}
			return encryptedString;
		}
	}

    public static string DecodeString(string s, int sk)
    {
        return XorDecoder.Instance.Decode(s, sk);
    }
}
