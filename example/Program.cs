// Usage: dotnet run --project example -- URL USER PASSWORD phone|code|geo VALUE...
// geo takes neLng neLat swLng swLat.
using System;
using System.Linq;
using BrivaTra;
using BrivaTra.Core;

// The command line gives the URL first, but the service takes user, password, URL and then
// version, so the arguments are reordered here.
var service = new PellerenService(args[1], args[2], args[0], ProductionVersions.v2011_322);
string[] values = args.Skip(4).ToArray();
// One value goes to the single-value overload and several go to the array overload. Geo reads
// exactly the first four values, so fewer throw IndexOutOfRangeException and any extra values are
// ignored.
Exchanges exchanges = args[3] switch
{
    "phone" => values.Length == 1 ? service.GetExchangeByPhone(values[0]) : service.GetExchangeByPhone(values),
    "code" => values.Length == 1 ? service.GetExchangeByCode(values[0]) : service.GetExchangeByCode(values),
    "geo" => service.GetExchangeByCoordinates(values[0], values[1], values[2], values[3]),
    _ => throw new ArgumentException("Lookup must be phone, code or geo"),
};
foreach (Exchange e in exchanges)
{
    Console.WriteLine($"{e.QueryMatch}: {e.Code} {e.Name} - {e.GetErrorMessage()}, exact phone match {e.ExactPhoneMatch}");
    if (e.Location != null)
        Console.WriteLine($"  location: {e.Location.Suburb}, {e.Location.District}, {e.Location.Province} ({e.Location.Latitude}, {e.Location.Longitude}, {e.Location.Acccuracy})");
    // Missing availability, child or grouped lists are replaced by empty ones, so the loop and the
    // joins print nothing instead of failing on null.
    foreach (ProviderAvailability p in e.Availability ?? new Availability())
        Console.WriteLine($"  provider {p.Name}: max speed {p.MaxSpeed}, self-install {p.SelfInstallOption}, ADSL {p.AdslEnablement}, 10 Mbps {p.AdslEnablement10Mbps}");
    Console.WriteLine($"  child exchanges: {string.Join(", ", (e.ChildExchanges ?? new ChildExchanges()).Select(c => c.Code))}");
    Console.WriteLine($"  grouped exchanges: {string.Join(", ", (e.GroupedExchanges ?? new GroupedExchanges()).Select(g => g.Code))}");
}
