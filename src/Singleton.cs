using System.Windows.Forms;

namespace PelroLio.WinQry
{
	/// <summary>
	/// This is thread safe, because of eager initialization.
	/// No performance overhead due to check of Nullability as we are
	/// directly creating object. Disadvantage : If we doesnt need
	/// instance always, then it goes wastage.
	/// </summary>


	public sealed class Singleton
	{
		/// <summary>
		/// Created eagerly when the class initializes, so every caller shares this one instance.
		/// </summary>
		private static readonly Singleton myInstance = new Singleton();
		/// <summary>
		/// Both warning flags start false until set.
		/// </summary>
		private bool myWarnFileChange = false;
		private bool myWarnDataChange = false;

		private Singleton()
		{
		}

		public static Singleton Instance
		{
			get
			{
				return myInstance;
			}
		}
		
		/// <summary>
		/// The static accessors route through the shared instance, so a value set anywhere is seen
		/// everywhere.
		/// </summary>
		public static bool WarnFileChange
		{
			get
			{
				return Singleton.Instance.myWarnFileChange;
			}
			set
			{
				Singleton.Instance.myWarnFileChange = value;
			}
		}

		public static bool WarnDataChange
		{
			get
			{
				return Singleton.Instance.myWarnDataChange;
			}
			set
			{
				Singleton.Instance.myWarnDataChange = value;
			}
		}
	}
}
