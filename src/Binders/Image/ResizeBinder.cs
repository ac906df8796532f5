using BelveNex.Plugins.Utilities.BL;
using BelveNex.Plugins.OCR.Actions;

namespace BelveNex.Plugins.OCR.Binders.Image
{
    /// <summary>
    /// This Binder class is used from Resize activity exposed by OCR plug-in
    /// </summary>
    public class ResizeBinder : FileOptionsFilterBinder
    {
        /// <summary>
        ///  A non-nullable string representing SourceImage
        /// </summary>
        private string _SourceImage;
        /// <summary>
        ///  A non-nullable string representing DestinationImage
        /// </summary>
        private string _DestinationImage;
        /// <summary>
        ///  Dataset variable for Resize activity.
        /// </summary>
        private string _Dataset;
        /// <summary>
        ///  Resize type of Resize activity.
        /// </summary>
        private ResizeType _ResizeType;
        /// <summary>
        ///  Width of Resize activity.
        /// </summary>
        private string _Width;
        /// <summary>
        ///  Height of Resize activity.
        /// </summary>
        private string _Hight;
        /// <summary>
        ///  Percentage of Resize activity.
        /// </summary>
        private string _Percentage;
        /// <summary>
        ///  DiskSize of Resize activity.
        /// </summary>
        private string _DiskSize;
        /// <summary>
        /// Literal for 'SourceImage' attribute of Resize activity.
        /// </summary>
        private const string PSourceImage = "SourceImage";
        /// <summary>
        /// Literal for 'DestinationImage' attribute of Resize activity.
        /// </summary>
        private const string PDestinationImage = "DestinationImage";
        /// <summary>
        /// Literal for 'Dataset' attribute of Resize activity.
        /// </summary>
        private const string PDataset = "Dataset";
        /// <summary>
        /// Literal for 'RESIZETYPE' attribute of Resize activity.
        /// </summary>
        private const string PResizeType = "RESIZETYPE";
        /// <summary>
        /// Default Resize value for Resize activity.
        /// </summary>
        public const BelveNex.Plugins.OCR.Actions.ResizeType Default_ResizeType = BelveNex.Plugins.OCR.Actions.ResizeType.Percentage;
        /// <summary>
        /// Literal for 'Width' attribute of Resize activity.
        /// </summary>
        private const string PWidth = "Width";
        /// <summary>
        /// Literal for 'HEIGHT' attribute of Resize activity.
        /// </summary>
        private const string PHight = "HEIGHT";
        /// <summary>
        /// Literal for 'fileSize' attribute of Resize activity.
        /// </summary>
        private const string PDiskSize = "fileSize";
        /// <summary>
        /// Literal for 'Percentage' attribute of Resize activity.
        /// </summary>
        private const string PPercentage = "Percentage";
        /// <summary>
        /// Initializes a new instance of the <see cref="ResizeBinder"></see> class.
        /// </summary>
        /// <returns> <see cref="ResizeBinder"></see> class object. </returns>
        public ResizeBinder()
        {
            // Both image paths start empty rather than null. Dataset and the four size fields stay
            // null until they are loaded or set.
            SourceImage = string.Empty;
            DestinationImage = string.Empty;
        }
        /// <summary>
        /// <para>Sets and returns property value of<see cref="SourceImage"/>
        /// </para>
        /// </summary>
        /// <value>
        /// <see cref="SourceImage" /> in string.
        /// </value>
        public string SourceImage
        {
            get { return _SourceImage; }
            set
            {
                _SourceImage = value;
                RaisePropertyChanged(PSourceImage);
            }
        }
        /// <summary>
        /// <para>Sets and returns property value of<see cref="DestinationImage"/>
        /// </para>
        /// </summary>
        /// <value>
        /// <see cref="DestinationImage" /> in string.
        /// </value>
        public string DestinationImage
        {
            get { return _DestinationImage; }
            set
            {
                _DestinationImage = value;
                RaisePropertyChanged(PDestinationImage);
            }
        }
        /// <summary>
        /// <para>Sets and returns property value of<see cref="Dataset"/>
        /// </para>
        /// </summary>
        /// <value>
        /// <see cref="Dataset" /> in string.
        /// </value>
        public string Dataset
        {
            get { return _Dataset; }
            set
            {
                _Dataset = value;
                RaisePropertyChanged(PDataset);
            }
        }
        /// <summary>
        /// <para>Sets and returns property value of<see cref="ResizeType"/>
        /// </para>
        /// </summary>
        /// <value>
        /// <see cref="ResizeType" /> value.
        /// </value>
        public BelveNex.Plugins.OCR.Actions.ResizeType ResizeType
        {
            get { return _ResizeType; }
            set
            {
                _ResizeType = value;
                RaisePropertyChanged("ResizeType");
            }
        }
        /// <summary>
        /// <para>Sets and returns property value of<see cref="Width"/>
        /// </para>
        /// </summary>
        /// <value>
        /// <see cref="Width" /> in string.
        /// </value>
        public string Width
        {
            get { return _Width; }
            set
            {
                _Width = value;
                RaisePropertyChanged(PWidth);
            }
        }
        /// <summary>
        /// <para>Sets and returns property value of<see cref="Hight"/>
        /// </para>
        /// </summary>
        /// <value>
        /// <see cref="Hight" /> in string.
        /// </value>
        public string Hight
        {
            get { return _Hight; }
            set
            {
                _Hight = value;
                // The notification is raised as "Hight" while the saved attribute is named
                // "HEIGHT", so the two names differ.
                RaisePropertyChanged("Hight");
            }
        }
        /// <summary>
        /// <para>Sets and returns property value of<see cref="Percentage"/>
        /// </para>
        /// </summary>
        /// <value>
        /// <see cref="Percentage" /> in string.
        /// </value>
        public string Percentage
        {
            get { return _Percentage; }
            set
            {
                _Percentage = value;
                RaisePropertyChanged(PPercentage);
            }
        }
        /// <summary>
        /// <para>Sets and returns property value of<see cref="DiskSize"/>
        /// </para>
        /// </summary>
        /// <value>
        /// <see cref="DiskSize" /> in string.
        /// </value>
        public string DiskSize
        {
            get { return _DiskSize; }
            set
            {
                _DiskSize = value;
                // The notification is raised as "DiskSize" while the saved attribute is named
                // "fileSize".
                RaisePropertyChanged("DiskSize");
            }
        }
        /// <summary>
        /// Returns the non-nullable property <see cref="SourceImage"/>
        /// </summary>
        /// <returns>
        /// The string represents the <see cref="SourceImage" />
        /// </returns>
        public string RSourceImage
        {
            get
            {
                // A null or an empty value both count as missing, and the exception is given the
                // attribute name SourceImage.
                if (string.IsNullOrEmpty(SourceImage))
                    throw new MissingRequiredParameterException(PSourceImage);
                return SourceImage;
            }
        }
        /// <summary>
        /// Returns the non-nullable property <see cref="Width"/>
        /// </summary>
        /// <returns>
        /// The integer value of the <see cref="Width" />
        /// </returns>
        public int RWidth
        {
            get
            {
                // The size values are kept as text and converted only when read here, with GetInt
                // also given the attribute name.
                return GetInt(PWidth, Width);
            }
        }
        /// <summary>
        /// Returns the non-nullable property <see cref="Hight"/>
        /// </summary>
        /// <returns>
        /// The integer value of the <see cref="Hight" />
        /// </returns>
        public int RHight
        {
            get
            {
                // This passes the saved attribute name HEIGHT rather than the property name Hight.
                return GetInt(PHight, Hight);
            }
        }
        /// <summary>
        /// Returns the non-nullable property <see cref="Percentage"/>
        /// </summary>
        /// <returns>
        /// The integer value of the <see cref="Percentage" />
        /// </returns>
        public int RPercentage
        {
            get
            {
                return GetInt(PPercentage, Percentage);
            }
        }
        /// <summary>
        /// Returns the non-nullable property <see cref="DiskSize"/>
        /// </summary>
        /// <returns>
        /// The integer value of the <see cref="DiskSize" />
        /// </returns>
        public int RDiskSize
        {
            get
            {
                // This passes the saved attribute name fileSize rather than the property name
                // DiskSize.
                return GetInt(PDiskSize, DiskSize);
            }
        }
        /// <summary>
        /// Returns the non-nullable property <see cref="DestinationImage"/>
        /// </summary>
        /// <returns>
        /// The string represents the <see cref="DestinationImage" />
        /// </returns>
        public string RDestinationImage
        {
            get
            {
                // A null or an empty value both count as missing, and the exception is given the
                // attribute name DestinationImage.
                if (string.IsNullOrEmpty(DestinationImage))
                    throw new MissingRequiredParameterException(PDestinationImage);
                return DestinationImage;
            }
        }
        /// <summary>
        /// Loads the <see cref="ResizeBinder"/> class. It is useful during
        /// activity editing.
        /// </summary>
        /// <param name="p">The instance of <see cref="AmlParam"/> class.</param>
        /// <param name="context">The instance of <see cref="IContext"/>
        /// class.</param>
        public override void Load(AmlParam p, IContext context)
        {
            // The base fields load first. ResizeType must be set before the checks below, because
            // those checks decide which size fields are read.
            base.Load(p, context);
            SourceImage = p.GetString(PSourceImage);
            // A missing RESIZETYPE falls back to Percentage, which is the value Save leaves out.
            ResizeType = p.GetEnum<BelveNex.Plugins.OCR.Actions.ResizeType>(PResizeType, BelveNex.Plugins.OCR.Actions.ResizeType.Percentage);
            Dataset = p.GetString(PDataset);           
            // Only the size fields of the loaded type are read, so the others keep whatever value
            // they held before Load. These are separate ifs, but at most one can match because
            // each branch only reassigns the same type.
            if (ResizeType == BelveNex.Plugins.OCR.Actions.ResizeType.HightWidth)
            {
                // Reassigning the same value still raises a ResizeType change notification.
                ResizeType = BelveNex.Plugins.OCR.Actions.ResizeType.HightWidth;
                Width = p.GetString(PWidth);
                Hight = p.GetString(PHight);
            }
            if (ResizeType == BelveNex.Plugins.OCR.Actions.ResizeType.Percentage)
            {
                ResizeType = BelveNex.Plugins.OCR.Actions.ResizeType.Percentage;
                Percentage = p.GetString(PPercentage);
            }
            if (ResizeType == BelveNex.Plugins.OCR.Actions.ResizeType.DiskSize)
            {
                ResizeType = BelveNex.Plugins.OCR.Actions.ResizeType.DiskSize;
                DiskSize = p.GetString(PDiskSize);
            }
            DestinationImage = p.GetString(PDestinationImage);
        }
        /// <summary>
        /// This method is called when activity is saved.
        /// </summary>
        /// <param name = "p" >
        /// only instance of the <see cref="AmlParam" />class.
        /// </param>
        /// <param name="context">The instance of <see cref="IContext"/>
        /// class.</param>
        public override void Save(AmlParam p, IContext context)
        {
            base.Save(p, context);
            p.Set(PSourceImage, SourceImage);
            // Percentage is not written, so an absent RESIZETYPE is read back as Percentage by
            // Load.
            if (ResizeType != BelveNex.Plugins.OCR.Actions.ResizeType.Percentage)
            {
                p.Set(PResizeType, ResizeType);
            }
            if (!string.IsNullOrEmpty(Dataset))
            {
                p.Set(PDataset, Dataset);
            }
            // Only the fields of the current type are saved, and values entered for another type
            // are left out of the saved step. For example, with HightWidth, Width 800 and HEIGHT
            // 600 are written while Percentage is not.
            if (ResizeType == BelveNex.Plugins.OCR.Actions.ResizeType.HightWidth)
            {
                // This assignment raises a ResizeType change notification during Save, even though
                // the value stays the same.
                ResizeType = BelveNex.Plugins.OCR.Actions.ResizeType.HightWidth;
                p.Set(PWidth, Width);
                p.Set(PHight, Hight);
            }
            if (ResizeType == BelveNex.Plugins.OCR.Actions.ResizeType.Percentage)
            {
                ResizeType = BelveNex.Plugins.OCR.Actions.ResizeType.Percentage;
                p.Set(PPercentage, Percentage);
            }
            // DiskSize is saved under the attribute name fileSize, which is the name Load reads it
            // from.
            if (ResizeType == BelveNex.Plugins.OCR.Actions.ResizeType.DiskSize)
            {
                ResizeType = BelveNex.Plugins.OCR.Actions.ResizeType.DiskSize;
                p.Set(PDiskSize, DiskSize);
            }
            // The destination is always written, even when empty, just like the source above.
            p.Set(PDestinationImage, DestinationImage);
        }
    }
}
