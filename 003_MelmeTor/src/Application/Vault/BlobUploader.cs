/*
 * Uploads a file to a blob URI in 4 MB blocks. A file of one block or less goes up in a single
 * request; a larger one is sent block by block, followed by the block list. CalcBlocks splits the
 * length into (offset, length) pairs, and CreateBlocks gives each pair a fresh id.
 */
using System.Collections.Generic;

namespace MelmeTor.Application.Vault
{
	using System;
	using System.IO;
	using System.Linq;
	// Math alone would name the namespace MelmeTor.Math here.
	using Math = System.Math;

	public class BlobUploader
	{
		static public readonly int blockSize = 1024 * 1024 * 4; // Azure block size 4 MB
		private FileInfo file;
		private string uri;

		public BlobUploader(FileInfo fileInfo, string uri)
		{
			File = fileInfo;
			Uri = uri;
		}

		public FileInfo File
		{
			get { return file; }
			private set { file = value; }
		}

		public string Uri
		{
			get { return uri; }
			private set { uri = value; }
		}

		public void Upload()
		{
			// An empty file gives zero blocks, so it is sent in one request like a single-block
			// file.
			var blocks = CreateBlocks(File.Length, blockSize);

			if (blocks.Count() <= 1)
				HttpUtils.UploadAzureFile(Uri, File);
			else
				foreach (var block in blocks)
				{
					HttpUtils.UploadAzureBlockOfFile(Uri, File, block);

					if (block == blocks.Last())
						HttpUtils.UploadAzureBlockListTOC(Uri, blocks);
				}
		}

		private IEnumerable<Block> CreateBlocks(long fileLen, long blockSize)
		{
			// ToList fixes the ids and Block objects, so the reference check against blocks.Last()
			// in Upload can match. Every GUID string has the same length, so all encoded ids do
			// too.
			return CalcBlocks(fileLen, blockSize).Select(a => new Block { Id = Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(Guid.NewGuid().ToString())), Begin = a.Key, Length = a.Value }).ToList();
		}

		public static IEnumerable<KeyValuePair<long, long>> CalcBlocks(long fileLen, long blockSize)
		{
			// Example: 10,485,760 bytes with 4,194,304-byte blocks gives 3 blocks: (0, 4194304),
			// (4194304, 4194304) and (8388608, 2097152).
			var noOfBlocks = (long)(Math.Ceiling((double)(fileLen) / (double)(blockSize)));
			return Enumerable.Range(0, (int)noOfBlocks).Select(a => new KeyValuePair<long, long>(a * blockSize, fileLen - (a * blockSize) >= blockSize ? blockSize : fileLen - (a * blockSize)));
		}
	}

	public class Block
	{
		private string id;
		private long begin;
		private long length;

		public string Id
		{
			get { return id; }
			set { id = value; }
		}

		public long Begin
		{
			get { return begin; }
			set { begin = value; }
		}

		public long Length
		{
			get { return length; }
			set { length = value; }
		}
	}
}
