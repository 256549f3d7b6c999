/*
 * Checks that a new AppForm loads the configuration with its two data sources and sets its title.
 * Ticking or unticking its two warning boxes sets the matching Singleton flags, which start true.
 */
using System.Reflection;
using System.Xml;
using PelroLio.WinQry;
using Xunit;

namespace PelroLio.Tests
{
	public class StartTests
	{
		[Fact]
		public void AppForm_LoadsPelroLioXml_AndItsWarnBoxesSetTheSingleton()
		{
			Db.Config(); // its first use moves to the folder where PelroLio.Xml sits, as the README's start does
			using (AppForm app = new AppForm())
			{
				app.Show();
				// ConfigNode is private, so it is read by reflection.
				XmlNode config = (XmlNode)typeof(AppForm).GetField("ConfigNode", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(app);
				Assert.Equal(2, config.SelectNodes("PelroLio/DataSources/DataSource").Count);
				Assert.Equal("PelroLio : Universal Query Analyzer", app.Text);

				Assert.True(Singleton.WarnFileChange && Singleton.WarnDataChange);
				Ui.Warn(app, false, true);
				Assert.False(Singleton.WarnFileChange);
				Assert.True(Singleton.WarnDataChange);
				Ui.Warn(app, false, false);
				Assert.False(Singleton.WarnDataChange);
				Ui.Warn(app, true, true);
				Assert.True(Singleton.WarnFileChange && Singleton.WarnDataChange);
			}
		}
	}
}
