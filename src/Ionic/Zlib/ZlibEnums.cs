namespace Ionic.Zlib
{
	/// <summary>
	/// The state after one deflate step: more input needed, a block done, finishing begun, or
	/// finishing complete.
	/// </summary>
	internal enum BlockState
	{
		NeedMore = 0, 
		BlockDone = 1,
		FinishStarted = 2,
		FinishDone = 3
	}

	/// <summary>
	/// Store copies data without compressing it; Fast and Slow trade speed against compression
	/// ratio.
	/// </summary>
	internal enum DeflateFlavor
	{
		Store, 
		Fast,  
		Slow  
	}

    /// <summary>
    /// The Deflate compression mode.
    /// </summary>
    public enum CompressionMode
    {
        /// <summary>
        /// Indicates that a <c>DeflateStream</c> will be used to compress data.
        /// </summary>
        Compress,

        /// <summary>
        ///  Indicates that a <c>DeflateStream</c> will be used to decompress data.
        /// </summary>
        Decompress
    }

    /// <summary>
    /// An enum to specify the possible values for the compression strategy to be used when compressing data with
    /// DeflateStreams or ZlibStreams or GZipStreams.
    /// </summary>
    public enum CompressionStrategy
    {
        /// <summary>
        ///  The default strategy, for normal data.
        /// </summary>
        Default = 0,

        /// <summary>
        /// The filtered strategy.
        /// </summary>
        Filtered = 1,

        /// <summary>
        /// The Huffman encoding strategy.
        /// </summary>
        HuffmanOnly = 2,
    }

    /// <summary>
    /// A bunch of constants used in the Zlib interface, maybe useful elsewhere.
    /// </summary>
    public enum FlushType
    {
        /// <summary>
        /// no flush
        /// </summary>
        None,

        /// <summary>
        /// a partial flush
        /// </summary>
        Partial,

        /// <summary>
        /// a sync-flush
        /// </summary>
        Sync,

        /// <summary>
        /// a full flush
        /// </summary>
        Full,

        /// <summary>
        /// Finish.
        /// </summary>
        Finish
    }
}
