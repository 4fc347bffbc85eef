/*
 * Renders a configurable number of browser file-input fields inside one web control, each
 * optionally preceded by a styled text label and followed by a line break. CreateChildControls
 * builds these children from the current count, width, style and class settings. Setting
 * FilesCount clears and rebuilds them, while FileFieldWidth patches the size attribute of existing
 * inputs in place. OnLoad gathers the input children into the array exposed by Files, so Files
 * stays null until load has run. Render runs the Lic check, which can throw, before drawing.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI.HtmlControls;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace PribeVex.Web.UI.WebControls
{
	[DefaultProperty("Text"),ToolboxData("<{0}:MultipleFileUploader runat=server></{0}:MultipleFileUploader>"),Designer(typeof(MultipleFileControlDesigner))]
	public class MultipleFileUploader : WebControl, INamingContainer
	{
		/// <summary>
		/// Initial size attribute value; a zero width leaves the size attribute off inputs when
		/// they are built.
		/// </summary>
		private byte _fileWidth = 20;
		private byte _count = 1;
		/// <summary>
		/// Scratch list that OnLoad refills on each load before copying its contents into the typed
		/// array.
		/// </summary>
		private ArrayList _arrFiles = new ArrayList();
		private HtmlInputFile[] _arrFile; 
		private string _fileCSS="";
		private string _fileTextCSS="";
		private string _fileStyle="";
		private string _fileTextStyle="";
		private string _fileLable="";

		public MultipleFileUploader()
		{
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),BindableAttribute(false), BrowsableAttribute(false)]
		public HtmlInputFile[] Files 
		{
			get
			{
				return _arrFile;
			}
		}

		protected override void OnLoad (EventArgs e)
		{
			// The children must exist before they are scanned, otherwise Files would come out
			// empty.
			EnsureChildControls();

			_arrFiles.Clear();
			foreach(Control c in Controls)
			{
				// The exact-type test skips the literal label and break children and would also
				// skip any subclass of HtmlInputFile.
				if (c.GetType()==typeof(HtmlInputFile))
				{
					_arrFiles.Add(c);
				}
			}

			_arrFile = new HtmlInputFile[_arrFiles.Count];
			for ( int i = 0; i < _arrFiles.Count; i++)
			{
				_arrFile[i]=(HtmlInputFile)_arrFiles[i];
			}
		}

		[Description("The number of the file fields"),
		Category("Appearance"),Bindable(true),NotifyParentProperty(true)]
		public byte FilesCount 
		{    
			get
			{    
				return _count;    
			}    
			
			set
			{    
				// Building the children first marks them as created, so clearing and calling
				// CreateChildControls directly produces the only set; without it the framework
				// could later build its own set on top.
				EnsureChildControls();
				_count=value;
				Controls.Clear();
				CreateChildControls();
			}    
		} 

		[Description("The text the file fields"),
		Category("Appearance"),Bindable(true),NotifyParentProperty(true)]
		public string FilesText 
		{    
			get
			{
				return _fileLable;
			}    
			
			set
			{    
				// Unlike FilesCount, this does not rebuild the children, so it only affects labels
				// created afterwards; the same holds for the style and class properties below.
				_fileLable=value;
			}    
		} 
		[Description("Width of the file fields"),
		Category("Appearance"),Bindable(true),NotifyParentProperty(true)]
		public byte FileFieldWidth 
		{    
			get
			{    
				return _fileWidth;    
			}    
			
			set
			{    
				// Stored for inputs built later and also written straight into the size attribute
				// of inputs already present, so no rebuild is needed.
				_fileWidth=value;

				EnsureChildControls();
				foreach(Control con in Controls)
				{
					if (con.GetType()==typeof(HtmlInputFile))
					{
						(con as HtmlInputFile).Attributes["size"]=value.ToString();
					}
				}
			}    
		} 

		[Description("File Controls style"),
		Browsable(true),NotifyParentProperty(true)]
		public string FilesStyle 
		{    
			get
			{    
				return _fileStyle;    
			}    
			
			set
			{    
				_fileStyle=value;
			}    
		} 

		
		[Description("File Controls CSS Class"),
		Browsable(true),NotifyParentProperty(true)]
		public string FilesCSSClass 
		{    
			get
			{    
				return _fileCSS;    
			}    
			
			set
			{    
				_fileCSS=value;

			}    
		} 


		[Description("File text style"),
		Browsable(true),NotifyParentProperty(true)]
		public string FilesTextStyle 
		{    
			get
			{    
				return _fileTextStyle;    
			}    
			
			set
			{    
				_fileTextStyle=value;

			}    
		} 
		[Description("File text CSS Class"),
		Browsable(true),NotifyParentProperty(true)]
		public string FilesTextCSSClass 
		{    
			get
			{    
				return _fileTextCSS;    
			}    
			
			set
			{    
				_fileTextCSS=value;

			}    
		} 
		

		protected override void Render(HtmlTextWriter output)
		{
			Lic.CheckLic();

			// An unset width becomes 500 pixels.
			if (Width==Unit.Empty)
				this.Width = 500;
			EnsureChildControls();
			base.Render(output);
		}
		protected override void CreateChildControls ()
		{
			// With a count of 2 and a label set, the children are label, input, break, label,
			// input, break.
			for(int i=0;i<FilesCount;i++)
			{
				HtmlInputFile file = new HtmlInputFile();
				if (!FilesText.Trim().Equals(""))
				{
					// Enum values concatenate as their names, which gives tags such as <Span ...>
					// here and <Br> below.
					Controls.Add(new LiteralControl("&nbsp;<"+HtmlTextWriterTag.Span+" style='"+FilesTextStyle+"' class='"+FilesTextCSSClass+"'>"+FilesText+"</"+HtmlTextWriterTag.Span+">&nbsp;"));
				}

				if (FileFieldWidth>0)
					file.Attributes.Add("size",FileFieldWidth.ToString());

				if (!FilesStyle.Trim().Equals(""))
					file.Attributes.Add("style",FilesStyle);

				if (!FilesCSSClass.Trim().Equals(""))
					file.Attributes.Add("class",FilesCSSClass);
	
				Controls.Add(file);
				Controls.Add(new LiteralControl("<"+HtmlTextWriterTag.Br+">"));
			}
			base.CreateChildControls ();
		}

	}
}
