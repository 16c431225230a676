namespace VocaBoek.Properties
{
	[System.CodeDom.Compiler.GeneratedCode("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), System.Diagnostics.DebuggerNonUserCode]
	internal class Resources
	{
		private static System.Resources.ResourceManager resourceMan;
		private static System.Globalization.CultureInfo resourceCulture;
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				if (VocaBoek.Properties.Resources.resourceMan == null)
				{
					System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("VocaBoek.Properties.Resources", typeof(VocaBoek.Properties.Resources).Assembly);
					VocaBoek.Properties.Resources.resourceMan = resourceManager;
				}
				return VocaBoek.Properties.Resources.resourceMan;
			}
		}
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Advanced)]
		internal static System.Globalization.CultureInfo Culture
		{
			get
			{
				return VocaBoek.Properties.Resources.resourceCulture;
			}
			set
			{
				VocaBoek.Properties.Resources.resourceCulture = value;
			}
		}
		internal Resources()
		{
		}
	}
}
