namespace BelveNex.Plugins.OCR.Actions
{
	using System;

	/// <summary>
	/// Plain data holder with no logic. The string properties start empty rather than null, while
	/// Result, Size, ModifiedDate and IsDirectory keep their type defaults until a caller assigns
	/// them.
	/// </summary>
	public class FileConstruct
	{
        /// <summary>
        /// This is FileConstruct Class Constructor
        /// </summary>
	    public FileConstruct()
		{
            // Strings are set to empty so readers can call string members on them without a null
            // check. Result and Size stay 0, ModifiedDate stays DateTime.MinValue, and IsDirectory
            // stays false unless set.
            this.Source = string.Empty;
            this.Destination = string.Empty;
            this.Attribute = string.Empty;
            this.Error = string.Empty;
		}
        /// <summary>
        /// This property gets or set Source value, 
        /// and contain Name of property Source 
        /// </summary>
        public string Source { get; set; }
        /// <summary>
        /// This property gets or set Destination value, 
        /// and contain Name of property Destination 
        /// </summary>
        public string Destination { get; set; }
        /// <summary>
        /// This property gets or set Result value, 
        /// and contain Name of property Result 
        /// </summary>
        public int Result { get; set; }
        /// <summary>
        /// This property gets or set Error value, 
        /// and contain Name of property Error 
        /// </summary>
        public string Error { get; set; }
        /// <summary>
        /// This property gets or set ModifiedDate value, 
        /// and contain Name of property ModifiedDate 
        /// </summary>
        public DateTime ModifiedDate { get; set; }
        /// <summary>
        /// This property gets or set Size value, 
        /// and contain Name of property Size 
        /// </summary>
        public long Size { get; set; }
        /// <summary>
        /// This property gets or set IsDirectory value, 
        /// and contain Name of property IsDirectory 
        /// </summary>
        public bool IsDirectory { get; set; }
        /// <summary>
        /// This property gets or set Attribute value, 
        /// and contain Name of property Attribute 
        /// </summary>
        public string Attribute { get; set; }
	}
}
