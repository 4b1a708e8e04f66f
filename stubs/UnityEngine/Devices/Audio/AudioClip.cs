// Stands in for UnityEngine.AudioClip: no sound data is kept, only what the scripts read (length,
// samples, frequency, channels, name). Clips come from a .wav file's header or are made by the host.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		float m_Length;
		int m_Samples;
		int m_Frequency;
		int m_Channels;

		// In seconds.
		public float length { get { return m_Length; } }
		// Sample frames per channel.
		public int samples { get { return m_Samples; } }
		public int frequency { get { return m_Frequency; } }
		public int channels { get { return m_Channels; } }

		// A silent mono clip of the given length at 44100 Hz (a host helper).
		public static AudioClip Create(string name, float lengthSeconds)
		{
			if (lengthSeconds < 0f)
				lengthSeconds = 0f;
			AudioClip clip = new AudioClip();
			clip.name = name ?? "";
			clip.m_Frequency = 44100;
			clip.m_Channels = 1;
			clip.m_Samples = (int)Math.Round(lengthSeconds * 44100.0);
			clip.m_Length = lengthSeconds;
			return clip;
		}

		// Reads the RIFF/WAVE header of a .wav file: the fmt chunk gives channels, rate and sample
		// size, the data chunk's size gives the number of samples. The clip is named after the file
		// (without its extension). Throws InvalidDataException when the file is not a wave file.
		public static AudioClip FromWavFile(string path)
		{
			using (FileStream stream = File.OpenRead(path))
			using (BinaryReader reader = new BinaryReader(stream))
			{
				if (stream.Length < 12 || Tag(reader) != "RIFF")
					throw new InvalidDataException(path + " is not a RIFF file");
				reader.ReadUInt32();
				if (Tag(reader) != "WAVE")
					throw new InvalidDataException(path + " is not a WAVE file");

				bool haveFormat = false;
				int format = 0, channels = 0, bits = 0, blockAlign = 0;
				uint rate = 0, byteRate = 0;
				long dataBytes = -1;
				long factSamples = -1;
				while (stream.Length - stream.Position >= 8)
				{
					string id = Tag(reader);
					long size = reader.ReadUInt32();
					long start = stream.Position;
					long available = stream.Length - start;
					if (id == "fmt " && size >= 16)
					{
						format = reader.ReadUInt16();
						channels = reader.ReadUInt16();
						rate = reader.ReadUInt32();
						byteRate = reader.ReadUInt32();
						blockAlign = reader.ReadUInt16();
						bits = reader.ReadUInt16();
						haveFormat = true;
					}
					else if (id == "fact" && size >= 4)
					{
						factSamples = reader.ReadUInt32();
					}
					else if (id == "data")
					{
						// A streamed file may give a size beyond its end; only what is there counts.
						dataBytes = Math.Min(size, available);
						if (haveFormat)
							break;
					}
					long next = start + size + (size & 1);
					if (next > stream.Length)
						break;
					stream.Position = next;
				}
				if (!haveFormat)
					throw new InvalidDataException(path + " has no fmt chunk");
				if (dataBytes < 0)
					throw new InvalidDataException(path + " has no data chunk");
				if (channels <= 0 || rate == 0)
					throw new InvalidDataException(path + " has a bad fmt chunk");

				// PCM (1), IEEE float (3) and extensible (0xFFFE) hold whole frames of channels × bits.
				long samples;
				int frameBytes = channels * bits / 8;
				bool uncompressed = format == 1 || format == 3 || format == 0xFFFE;
				if (uncompressed && frameBytes > 0)
					samples = dataBytes / frameBytes;
				else if (factSamples >= 0)
					samples = factSamples;
				else if (blockAlign > 0 && bits > 0)
					samples = dataBytes / blockAlign;
				else
					samples = byteRate > 0 ? (long)(dataBytes * (double)rate / byteRate) : 0;

				AudioClip clip = new AudioClip();
				clip.name = Path.GetFileNameWithoutExtension(path);
				clip.m_Channels = channels;
				clip.m_Frequency = (int)rate;
				clip.m_Samples = (int)Math.Min(samples, int.MaxValue);
				clip.m_Length = (float)((double)samples / rate);
				return clip;
			}
		}

		static string Tag(BinaryReader reader)
		{
			return Encoding.ASCII.GetString(reader.ReadBytes(4));
		}
	}
}
