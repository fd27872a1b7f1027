/*
 * Decompresses a Huffman-coded, LZ77-style bit stream. Decompress pumps InflateEngine.Read in
 * 4096-byte chunks into the output stream until Read returns 0. For each block, InflateEngine
 * reads a header through BitReader, then copies stored bytes or decodes symbols with fixed trees
 * or with trees built from lengths in the stream. Every output byte is also written to
 * OutputWindow, a circular history that back-references copy from. A back-reference cut short by a
 * full caller buffer resumes on the next Read.
 */
using System;
using System.IO;

/// <summary>
/// Growable int array that starts at 16 slots and doubles when full; Add returns the index used,
/// and ToArray copies only the first Count values.
/// </summary>
internal class IntList {
    private int[] items;
    private int count;

    public int Count {
        get { return this.count; }
    }

    public int this[int index] {
        get { return this.items[index]; }
    }

    public IntList()
    {
        this.items = new int[16];
    }
    
    public int Add(int value)
    {
        if (this.count == this.items.Length) {
            int[] newInts = new int[this.count * 2];
            Array.Copy(this.items, 0, newInts, 0, this.count);
            this.items = newInts;
        }
        this.items[this.count] = value;
        return this.count++;
    }
    
    public int[] ToArray()
    {
        int[] n = new int[this.count];
        Array.Copy(this.items, 0, n, 0, this.count);
        return n;
    }
}

/// <summary>
/// Decoding-tree node: ReadSymbol follows Left on a 0 bit and Right on a 1 bit until it reaches a
/// leaf, whose Value is the symbol.
/// </summary>
internal sealed class HuffmanNode {
    internal bool IsLeaf;
    internal ushort Value;
    internal HuffmanNode Left;
    internal HuffmanNode Right;
    
    public HuffmanNode()
    {
    }
}

internal sealed class Inflater
{
    public static void Decompress(Stream stream, Stream output)
    {
        byte[] buffer = new byte[4096];
        InflateEngine engine = new InflateEngine(stream);
        int r;
        while ((r = engine.Read(buffer, 0, buffer.Length)) > 0)
            output.Write(buffer, 0, r);
    }

	public sealed class InflateEngine {
		private BitReader reader;
		private HuffmanTrees tables;
		private bool isFinalBlock;
		/// <summary>
		/// Bytes of the current stored block still to copy.
		/// </summary>
		private int storedRemaining;
		private long blockStart;
		private long position;
		private bool finished;
		/// <summary>
		/// Part of the current back-reference not yet emitted because the caller's buffer filled.
		/// </summary>
		private int repeatLength;
		private bool endOfBlock;
		private readonly OutputWindow window = new OutputWindow(32769);
		/// <summary>
		/// -1 means no block is active, so Read must parse a header first.
		/// </summary>
		private int blockType = -1;
		private int repeatDistance = -1;
		
		public InflateEngine(Stream stream)
		{
			this.reader = new BitReader(stream);
		}
		
		/// <summary>
		/// Fills up to length bytes, crossing block boundaries. A block that yields 0 bytes counts
		/// as exhausted: blockType resets to -1 and the next header is read. The result is short
		/// only after the final block ends, and 0 from then on.
		/// </summary>
		public int Read(byte[] buffer, int offset, int length)
		{
			if (length == 0 || this.finished)
				return 0;
			
			int pos = 0;
			while (pos < length) {
				while (this.blockType < 0 && !this.finished)
					this.finished = !this.ReadBlockHeader();
				
				if (this.finished)
					break;
				
				int count = this.InflateBlock(buffer, offset + pos, length - pos);
				if (count > 0)
					pos += count;
				else
					this.blockType = -1;
			}
			
			return pos;
		}
		
		bool ReadBlockHeader()
		{
			// The previous header's final-block flag ends the stream; returning false sets
			// finished in Read.
			if (this.isFinalBlock)
				return false;

			this.blockStart = this.reader.Position;
			this.isFinalBlock = this.reader.ReadBits(1) > 0;
			this.blockType = this.reader.ReadBits(4);

			switch (this.blockType) {
			    case 1: // Stored
				this.reader.AlignToByte();
				// After AlignToByte drops leftover bits, the 16-bit field, combined with the
				// constant, gives the stored payload's byte count.
				this.storedRemaining = this.reader.ReadBits(16) ^ 57927;
				this.tables = null;
				this.endOfBlock = true;
				break;
			    case 5: // Fixed
				this.storedRemaining = 0;
				this.tables = InflaterTables.FixedTrees;
				this.endOfBlock = false;
				break;
			    case 8: { // Dynamic
                    HuffmanEntry[] lengthCodes, distCodes;
                    this.ReadDynamicTables(this.reader, out lengthCodes, out distCodes);
                    this.storedRemaining = 0;
                    this.tables = InflaterTables.BuildTrees(lengthCodes, distCodes);
                    this.endOfBlock = false;
                    break;
			    }
			    default:
				// Any other 4-bit block type is rejected.
				throw new InvalidDataException();
			}
            this.position = this.reader.Position;
			return true;
		}
		
		/// <summary>
		/// Returns the bytes produced; 0 tells Read the block is exhausted. A length-10
		/// back-reference with 4 bytes of room emits 4 and leaves repeatLength at 6.
		/// </summary>
		int InflateBlock(byte[] buffer, int pos, int length)
		{
			int start = pos;
			
			if (this.blockType == 1) {
				if (this.storedRemaining > 0) {
					int count = Math.Min(length, this.storedRemaining);
					this.reader.ReadBytes(buffer, pos, count);
					this.window.Write(buffer, pos, count);
					this.storedRemaining -= count;
					length -= count;
					pos += count;
				}
			} else if (!this.endOfBlock) {
				if (this.repeatLength > 0)
					this.CopyRepeat(buffer, ref pos, ref length);
				
				while (length > 0) {
					int symbol = ReadSymbol(this.reader, this.tables.LiteralLengthTree);
					// Symbol 256 ends the block; endOfBlock stays set, so the next call returns 0.
					this.endOfBlock = symbol == 256;
					if (this.endOfBlock)
						break;
					
					if (symbol < 256) {
						buffer[pos++] = (byte)symbol;
						this.window.WriteByte((byte)symbol);
						--length;
						continue;
					}
					
					if (symbol > 285)
						continue;
					
					// Symbols 257 to 285 give a length, followed by a distance code; a distance of
					// 0 or beyond the window is rejected.
					int len  = ReadLength(this.reader, symbol);
					int dist = ReadDistance(this.reader, this.tables.DistanceTree);
					if (dist <= 0 || dist > this.window.windowSize)
						throw new InvalidDataException();
					
					this.repeatDistance = dist;
					this.repeatLength = len;
					this.CopyRepeat(buffer, ref pos, ref length);
				}
			}
			
			this.position = this.reader.Position;
			return pos - start;
		}
		
		/// <summary>
		/// When the distance is shorter than the count, only distance bytes exist, so that chunk
		/// repeats: distance 2 and length 5 over history 'ab' yield 'ababa'. Each chunk also goes
		/// into the window.
		/// </summary>
		void CopyRepeat(byte[] buffer, ref int pos, ref int length)
		{
			int count = Math.Min(this.repeatLength, length);
			byte[] lz = this.window.ReadHistory(this.repeatDistance, Math.Min(count, this.repeatDistance));
			length -= count;
			this.repeatLength -= count;
			
			while (count > lz.Length) {
				Array.Copy(lz, 0, buffer, pos, lz.Length);
				pos += lz.Length;
				count -= lz.Length;
				this.window.Write(lz, 0, lz.Length);
			}
			
			Array.Copy(lz, 0, buffer, pos, count);
			pos += count;
			this.window.Write(lz, 0, count);
		}
		
		public bool Skip(int n)
		{
			byte[] buffer = new byte[1024];
			
			while (n > 0) {
				int read;
				if ((read = Read(buffer, 0, Math.Min(1024, n))) <= 0)
					break;
				n -= read;
			}
			
			// False if the data ended before n bytes were produced.
			return n <= 0;
		}
		
		public void Drain()
		{
			byte[] buffer = new byte[1024];
			while (Read(buffer, 0, 1024) > 0) ;
		}
		
		/// <summary>
		/// A null child means the bits match no code, which raises InvalidDataException.
		/// </summary>
		static int ReadSymbol(BitReader input, HuffmanNode node)
		{
			while (node != null && !node.IsLeaf) {
				if (input.ReadBits(1) > 0) {
					node = node.Right;
				} else {
					node = node.Left;
				}
			}
			if (node == null)
				throw new InvalidDataException();
			return node.Value;
		}
		
		/// <summary>
		/// LengthBase gives the base length and the extra-bit count; the extra bits are added to
		/// the base.
		/// </summary>
		static int ReadLength(BitReader input, int symbol)
		{
			int value;
			int extraBits;
			InflaterTables.LengthBase(symbol, out value, out extraBits);
			if (extraBits > 0)
				return value + input.ReadBits(extraBits);
			return value;
		}
		
		static int ReadDistance(BitReader input, HuffmanNode tree)
		{
			int symbol = ReadSymbol(input, tree);
			int distance = InflaterTables.DistanceBases[symbol];
			int extraBits = InflaterTables.DistanceExtraBits[symbol];
			if (extraBits > 0)
				return distance + input.ReadBits(extraBits);
			return distance;
		}

        /// <summary>
        /// Header counts: 5 bits plus 257 literal/length codes, 5 bits plus 1 distance codes, and 4
        /// bits plus 4 three-bit code-length lengths stored in CodeLengthOrder, with unlisted ones
        /// left at 0. For example, fields 29, 29 and 15 mean 286, 30 and 19. One combined run of
        /// lengths is then split into the two arrays.
        /// </summary>
        void ReadDynamicTables(BitReader input, out HuffmanEntry[] lengthCodes, out HuffmanEntry[] distanceCodes)
        {
            int cCodes = input.ReadBits(5) + 257;
            int numDistCodes = input.ReadBits(5) + 1;

            int numCodeLengths = input.ReadBits(4) + 4;

            int[] codeLengths = new int[19];

            int[] order = InflaterTables.CodeLengthOrder;
            for (int i = 0; i < numCodeLengths; ++i) {
                codeLengths[order[i]] = input.ReadBits(3);
            }

            HuffmanNode tree = InflaterTables.BuildTree(InflaterTables.CanonicalCodes(codeLengths));
            int[] literalLengths = ReadCodeLengths(input, tree, cCodes + numDistCodes);

            lengthCodes = new HuffmanEntry[cCodes];
            for (int lc = 0; lc < cCodes; ++lc) {
                lengthCodes[lc].Value = literalLengths[lc];
            }

            InflaterTables.AssignCodes(lengthCodes);

            distanceCodes = new HuffmanEntry[numDistCodes];
            for (int dc = 0; dc < numDistCodes; ++dc) {
                distanceCodes[dc].Value = literalLengths[dc + cCodes];
            }

            InflaterTables.AssignCodes(distanceCodes);
        }

		/// <summary>
		/// Symbols 0 to 15 are lengths. 16 repeats the previous length 3 to 6 times, while 17 and
		/// 18 leave 3 to 10 and 11 to 138 lengths at zero. An overrun, or 16 at position 0, throws.
		/// </summary>
		static int[] ReadCodeLengths(BitReader input, HuffmanNode tree, int numLengths)
		{
			int[] literalLengths = new int[numLengths];
			for (int i = 0; i < numLengths; i++) {
				int symbol = ReadSymbol(input, tree);
				if (symbol < 16) {
					literalLengths[i] = symbol;
				} else if (symbol == 16) {
					int repeat = input.ReadBits(2) + 3;
					if (i == 0 || i + repeat > numLengths)
						throw new InvalidDataException();
					for (int j = 0; j < repeat; j++)
						literalLengths[i + j] = literalLengths[i - 1];
					i += repeat - 1;
				} else if (symbol == 17) {
					int repeat = input.ReadBits(3) + 3;
					if (i + repeat > numLengths)
						throw new InvalidDataException();
					i += repeat - 1;
				} else if (symbol == 18) {
					int repeat = input.ReadBits(7) + 11;
					if (i + repeat > numLengths)
						throw new InvalidDataException();
					i += repeat - 1;
				}
			}
			
			return literalLengths;
		}
	}

	/// <summary>
	/// New bytes are appended above the buffered bits and bits are taken from the low end, so
	/// values come out least-significant bit first. Position counts consumed bits, including those
	/// AlignToByte discards.
	/// </summary>
	private sealed class BitReader {
		uint bitBuffer;
		int bitOffset;
		int bitCount;
		Stream stream;
		internal long Position;
		
		internal BitReader(Stream inputStream)
		{
			this.stream = inputStream;
		}
		
		internal int ReadBits(int n)
		{
			this.Position += n;
			int needed = n - (bitCount - bitOffset);
			while (needed > 0) {
				// At end of stream ReadByte returns -1, and the checked cast then throws
				// OverflowException.
				uint bytes = checked((uint)stream.ReadByte());
				bitBuffer = bitBuffer | (bytes << bitCount);
				bitCount += 8;
				needed -= 8;
			}
			
			int r = (int)(bitBuffer >> bitOffset) & ((1 << n) - 1);
			bitOffset += n;
			
			// Whole consumed bytes are shifted out, so bitOffset stays below 8 and the 32-bit
			// buffer has room for the next read.
			if (this.bitCount == this.bitOffset) {
				this.bitCount = this.bitOffset = 0;
				this.bitBuffer = 0;
			} else if (this.bitOffset >= 8) {
				this.bitBuffer >>= this.bitOffset;
				this.bitCount -= this.bitOffset;
				this.bitOffset = 0;
			}
			
			return r;
		}
		
		internal void AlignToByte()
		{
			if (bitCount != bitOffset) {
				Position += bitCount - bitOffset;
			}
			bitCount = bitOffset = 0;
			bitBuffer = 0;
		}

		/// <summary>
		/// Bypasses the bit buffer, so it needs that buffer empty; in stored blocks the 16-bit read
		/// right after AlignToByte leaves it empty.
		/// </summary>
		internal void ReadBytes(byte[] buffer, int offset, int count)
		{
			stream.ReadExactly(buffer, offset, count);

			this.Position += (count * 8);
		}
	}

	/// <summary>
	/// Circular history: writePos is the next slot and wraps to 0 at windowSize.
	/// </summary>
	private sealed class OutputWindow {
		byte[] buffer;
		int writePos;
		internal int windowSize;
		internal long TotalWritten;
		
		internal OutputWindow(int windowSize)
		{
			this.windowSize = windowSize;
			this.buffer = new byte[windowSize];
		}
		
		internal void WriteByte(byte b)
		{
			buffer[writePos++] = b;
			if (writePos >= windowSize)
				writePos = 0;
			TotalWritten++;
		}
		
		internal void Write(byte[] data, int pos, int count)
		{
			TotalWritten += count;
			// A chunk of at least windowSize bytes leaves only its last windowSize bytes.
			if (count >= windowSize) {
				Array.Copy(data, pos + count - windowSize, buffer, 0, windowSize);
				writePos = 0;
				return;
			}
			
			if (writePos + count > windowSize) {
				int first = windowSize - writePos;
				int rest = writePos + count - windowSize;
				Array.Copy(data, pos, buffer, writePos, first);
				Array.Copy(data, pos + first, buffer, 0, rest);
				writePos = rest;
			} else {
				Array.Copy(data, pos, buffer, writePos, count);
				writePos += count;
				if (writePos == windowSize)
					writePos = 0;
			}
		}
		
		/// <summary>
		/// Reads repLength bytes starting dist back from writePos; CopyRepeat keeps repLength at
		/// most dist. With writePos 3, dist 5 and repLength 4, it takes the buffer's last 2 slots,
		/// then slots 0 and 1.
		/// </summary>
		internal byte[] ReadHistory(int dist, int repLength)
		{
			byte[] retVal = new byte[repLength];
			
			int offset = this.writePos - dist;
			
			if (offset < 0) {
				int used = dist - writePos;
				
				if (used < repLength) {
					Array.Copy(buffer, windowSize - used, retVal, 0, used);
					Array.Copy(buffer, 0, retVal, used, repLength - used);
				} else {
					Array.Copy(buffer, windowSize - used, retVal, 0, repLength);
				}
			} else {
				Array.Copy(buffer, writePos - dist, retVal, 0, repLength);
			}
			
			return retVal;
		}
	}
}

internal partial class SingleInstanceGuard : IDisposable
{
    /// <summary>
    /// Static, so every SingleInstanceGuard instance shares the one mutex.
    /// </summary>
    static System.Threading.Mutex s_mutex;
}

/// <summary>
/// ReadDynamicTables stores each symbol's code length in Value before passing the entries to
/// AssignCodes.
/// </summary>
internal struct HuffmanEntry
{
    public int Symbol;
    public int Value;
}
