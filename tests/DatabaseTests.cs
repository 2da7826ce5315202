using System;
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace BraneVia.Tests
{
    public class DatabaseTests : AppTest
    {
        public DatabaseTests()
        {
            // These static settings point aDatabase at this test's own server. The last test
            // changes DatabaseName, and the next constructor sets it back.
            aDatabase.AppEndPoint = "127.0.0.1:" + Server.Port;
            aDatabase.DatabaseName = "Test";
        }

        [Fact]
        public void GetDataReadsRowsAsTextListObjectOrAnonymousType()
        {
            // The untyped overload passes the server's text through unchanged, including the empty
            // error field that comes before the JSON.
            Assert.StartsWith("error=&json=[{\"InterventionId\":5", aDatabase.GetData("SELECT * FROM Interventions"));

            var interventions = aDatabase.GetData<List<Intervention>>("SELECT * FROM Interventions");
            Assert.Equal(new[] { 5, 6 }, interventions.Select(i => i.InterventionId));
            Assert.Equal("Site A", interventions[0].LibelléSite);
            // The TEXT value '2026-12-14T08:00:00' is read into a DateTime property when the JSON
            // is bound by column name.
            Assert.Equal(new DateTime(2026, 12, 14, 8, 0, 0), interventions[0].DébutIntervention);

            var last = aDatabase.GetData<Intervention>("SELECT * FROM Interventions ORDER BY InterventionId DESC LIMIT 1");
            Assert.Equal("BC-B", last.BarcodeSite);

            var prototype = new[] { new { NomCritère = "", Valeurs = "" } };
            // The anonymous array gives aDatabase the shape to fill, so each row needs only the
            // two selected columns.
            var criteres = aDatabase.GetData("SELECT NomCritère, Valeurs FROM Criteres", prototype, prototype);
            Assert.Equal(new[] { "Etat", "Note", "Gaz" }, criteres.Select(c => c.NomCritère));
            Assert.Equal("Bon;Mauvais", criteres[0].Valeurs);
        }

        [Fact]
        public void ExecuteNonQueryCountsChangedRowsThatLaterReadsSee()
        {
            // Only the Note criterion has NULL Valeurs, so exactly one row is deleted.
            Assert.Equal(1, aDatabase.ExecuteNonQuery("DELETE FROM Criteres WHERE Valeurs IS NULL"));
            Assert.All(aDatabase.GetData<List<Critere>>("SELECT * FROM Criteres"), c => Assert.NotNull(c.Valeurs));
        }

        [Fact]
        public void ServerErrorsRaiseDataAccessExceptionOrException()
        {
            // SQLite rejects the unknown table, and the server sends its message after "error=".
            // aDatabase turns a failing query or change into a DataAccessException.
            var bad = Assert.Throws<DataAccessException>(() => aDatabase.GetData<List<Critere>>("SELECT * FROM Nowhere"));
            Assert.Contains("no such table: Nowhere", bad.Message);
            Assert.Throws<DataAccessException>(() => aDatabase.ExecuteNonQuery("DELETE FROM Nowhere"));

            aDatabase.DatabaseName = "Nope";
            // Assert.Throws matches the exact type, so an unknown database must raise a plain
            // Exception and not a DataAccessException.
            var unknown = Assert.Throws<Exception>(() => aDatabase.GetData<List<Critere>>("SELECT * FROM Criteres"));
            Assert.Contains("Nope", unknown.Message);
        }

        [Fact]
        public void ListeValeursLeadsTheValuesWithAnEmptyChoice()
        {
            // The values are split on ';' and an empty first choice is added before them, while an
            // empty Valeurs gives null.
            Assert.Equal(new[] { "", "Oui", "Non" }, new Critere { Valeurs = "Oui;Non" }.ListeValeurs);
            Assert.Null(new Critere { Valeurs = "" }.ListeValeurs);
        }
    }
}
