// Stand-in for the vendor's servers: starts the API (HTTPS 5443), the relay (TLS 5444) and the time server (SNTP, UDP 5123) on loopback.
using System.Security.Cryptography.X509Certificates;
using StandInServer;

string certificatePath = null;
bool testRoutes = false;
for (int i = 0; i < args.Length; i++) {
	if (args[i] == "--certificate" && i + 1 < args.Length) {
		certificatePath = args[++i];
	} else if (args[i] == "--test-routes") {
		testRoutes = true;
	} else if (args[i] == "--latest-version" && i + 1 < args.Length) {
		Store.LatestVersion = args[++i];
	}
}
if (certificatePath == null) {
	Console.Error.WriteLine("usage: StandInServer --certificate localhost.pfx [--latest-version 3.0.0.0] [--test-routes]");
	return 2;
}

var certificate = X509CertificateLoader.LoadPkcs12FromFile(certificatePath, "");
Relay.Start(certificate, Store.RelayPort);
TimeServer.Start(5123);

var builder = WebApplication.CreateSlimBuilder();
builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.WebHost.ConfigureKestrel(kestrel => kestrel.ListenLocalhost(5443, listen => listen.UseHttps(certificate)));
var app = builder.Build();
ApiRoutes.Map(app, testRoutes);
Console.WriteLine("Stand-in server: API https://localhost:5443, relay localhost:" + Store.RelayPort + ", SNTP udp/5123" + (testRoutes ? ", test routes on" : ""));
app.Run();
return 0;
