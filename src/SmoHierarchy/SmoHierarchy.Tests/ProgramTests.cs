/*
 * Runs the SmoHierarchy program's entry point with no arguments inside a fresh temporary
 * directory, then loads the SmoHierarchy.xml it writes there and checks a few expected nesting
 * paths plus the absence of any element named Parent.
 */
using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Xunit;

namespace SmoHierarchy.Tests
{
    public class ProgramTests
    {
        [Fact]
        public void MainWritesTheSmoTree()
        {
            string dir = Directory.CreateTempSubdirectory().FullName;
            string oldDir = Directory.GetCurrentDirectory();
            // The XML is read back from dir, so the program must write relative to the current
            // directory; the finally block restores the old directory even if Main throws.
            Directory.SetCurrentDirectory(dir);
            try
            {
                // run the program's own entry point, as dotnet run does
                Assembly.Load("SmoHierarchy").EntryPoint.Invoke(null, new object[] { new string[0] });
            }
            finally
            {
                Directory.SetCurrentDirectory(oldDir);
            }

            XmlDocument doc = new XmlDocument();
            doc.Load(Path.Combine(dir, "SmoHierarchy.xml"));
            // Each element name nests under its collection, whose name attribute holds the
            // property name, for example Databases.
            Assert.NotNull(doc.SelectSingleNode("/Server/DatabaseCollection[@name='Databases']/Database/TableCollection[@name='Tables']/Table/ColumnCollection[@name='Columns']/Column"));
            Assert.NotNull(doc.SelectSingleNode("/Server/JobServer[@name='JobServer']/JobCollection[@name='Jobs']/Job/JobScheduleCollection[@name='JobSchedules']/JobSchedule"));
            // No element may carry name='Parent', so the written tree must contain no links back
            // to parent objects.
            Assert.Empty(doc.SelectNodes("//*[@name='Parent']"));
            Directory.Delete(dir, true);
        }
    }
}
