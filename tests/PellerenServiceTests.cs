/*
 * Runs each PellerenService lookup against a PellerenStub. xUnit makes a new instance for every
 * test, so each test gets its own stub on a free loopback port, and Dispose stops it. The port
 * comes from binding a TcpListener to port 0, reading the port it was given and releasing it for
 * the stub. Tests check results field by field or as Summary strings, and the expected codes
 * follow the stub's exchanges.xml.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using BrivaTra.Core;
using Xunit;

namespace BrivaTra.Tests
{
    /// <summary>
    /// Each lookup job through PellerenService, against the stand-in server from stubs/ hosted
    /// on a free loopback port with stubs/exchanges.xml.
    /// </summary>
    public class PellerenServiceTests : IDisposable
    {
        readonly PellerenStub stub;
        readonly string url;

        public PellerenServiceTests()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            stub = new PellerenStub(port, "user", "secret");
            stub.Start();
            url = "http://127.0.0.1:" + port;
        }

        public void Dispose() => stub.Stop();

        /// <summary>
        /// The default password is the one the stub accepts, and the version defaults to null.
        /// </summary>
        PellerenService Service(string password = "secret", string version = null) => new PellerenService("user", password, url, version);

        /// <summary>
        /// Each line holds the query, code, error code and exact-match flag. An unfound exchange
        /// has no code, which leaves the double space in "0299999999  1 0".
        /// </summary>
        static string[] Summary(Exchanges exchanges) =>
            exchanges.Select(e => $"{e.QueryMatch} {e.Code} {e.ErrorCode} {e.ExactPhoneMatch}").ToArray();

        [Fact]
        public void PhoneNumberFoundByPrefixReadsTheWholeExchange()
        {
            // An ExactPhoneMatch of 0 means the stub matched a prefix, not an entry in an exact
            // list.
            Exchange e = Assert.Single(Service().GetExchangeByPhone("0355900001"));

            Assert.Equal(("KTW", "Kestwick Central", 0, 0), (e.Code, e.Name, e.ErrorCode, e.ExactPhoneMatch));
            Assert.Equal(("Northmere", "Kestwick", "exact", "-33.10", "151.20"),
                (e.Location.Province, e.Location.Suburb, e.Location.Acccuracy, e.Location.Latitude, e.Location.Longitude));
            Assert.Equal(new[] { "Telvane 24000 True", "Orbis 8000 False" },
                e.Availability.Select(p => $"{p.Name} {p.MaxSpeed} {p.SelfInstallOption}"));
            Assert.Equal(new[] { "KTN", "KTS" }, e.ChildExchanges.Select(c => c.Code));
            Assert.Equal(new[] { "MRV" }, e.GroupedExchanges.Select(g => g.Code));
        }

        [Fact]
        public void SeveralPhoneNumbersAreAnsweredInTheOrderAsked()
        {
            var exchanges = Service().GetExchangeByPhone(new[] { "0466700001", "0355123456", "0299999999", "03551" });

            // The first number is in an exact list but its exchange has no location, so it gets
            // warning 2 and flag 1. The second matches a prefix, the third matches nothing (1),
            // and the five-digit one is invalid (3). The stub answers the items in the order they
            // were sent.
            Assert.Equal(new[] { "0466700001 MRV 2 1", "0355123456 KTN 0 0", "0299999999  1 0", "03551  3 0" }, Summary(exchanges));
        }

        [Fact]
        public void ExchangeCodesAreLookedUpOneOrSeveral()
        {
            Assert.Equal(new[] { "KTS KTS 0 0" }, Summary(Service().GetExchangeByCode("KTS")));
            // ZZ9 is unknown (1), K-1 fails the letters-and-digits check (4), and MRV has no
            // location (2). No exact-match flag is sent for codes, and it reads as 0.
            Assert.Equal(new[] { "KTN KTN 0 0", "ZZ9  1 0", "K-1  4 0", "MRV MRV 2 0" },
                Summary(Service().GetExchangeByCode(new[] { "KTN", "ZZ9", "K-1", "MRV" })));
        }

        [Fact]
        public void CoordinateBoxReturnsTheExchangesInsideIt()
        {
            // The arguments are north-east longitude and latitude, then south-west, so the box
            // spans longitudes 151.15 to 151.25 and latitudes -33.2 to -33.0.
            Assert.Equal(new[] { "KTW", "KTN" }, Service().GetExchangeByCoordinates("151.25", "-33.0", "151.15", "-33.2").Select(e => e.Code));
            // One non-numeric value turns the whole comma-joined range into a single code-5 entry
            // that echoes the range.
            Assert.Equal(new[] { "x,-33.0,151.15,-33.2  5 0" }, Summary(Service().GetExchangeByCoordinates("x", "-33.0", "151.15", "-33.2")));
        }

        [Fact]
        public void OnlyAKnownVersionIsAnswered()
        {
            Assert.Equal("KTW", Assert.Single(Service(version: ProductionVersions.v2011_203).GetExchangeByCode("KTW")).Code);
            // The stub answers an unlisted version with 400 and a wrong password with 401, and
            // both reach the caller as WebException.
            Assert.Throws<WebException>(() => Service(version: "1999.1").GetExchangeByCode("KTW"));
        }

        [Fact]
        public void WrongPasswordThrows()
        {
            Assert.Throws<WebException>(() => Service(password: "wrong").GetExchangeByCode("KTW"));
        }
    }
}
