// Stand-in for the Internet host that CalsaNia opens to check its connection (www.google.com),
// for a machine without Internet. It listens on 127.0.0.1:<port> and answers every HTTP request,
// which arrives through the program's http_proxy setting, with 200 OK and an empty body.
// Run: dotnet run stubs/Endpoint.cs -- <port>
using System.Net;
using System.Net.Sockets;
using System.Text;

var listener = new TcpListener(IPAddress.Loopback, int.Parse(args[0]));
listener.Start();
Console.WriteLine($"Endpoint stand-in listening on {listener.LocalEndpoint}");
while (true)
{
    var client = await listener.AcceptTcpClientAsync();
    _ = Task.Run(async () =>
    {
        using (client)
        {
            var stream = client.GetStream();
            var request = new StringBuilder();
            var buffer = new byte[4096];
            int read;
            while (!request.ToString().Contains("\r\n\r\n") && (read = await stream.ReadAsync(buffer)) > 0)
                request.Append(Encoding.ASCII.GetString(buffer, 0, read));
            await stream.WriteAsync(Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
        }
    });
}
