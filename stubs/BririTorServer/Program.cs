// Stand-in for the BririTor web API (https://{Domain}/client/login and /client/call_api/...) and for the
// files of the update check (version.txt and the installer), served over http and https. It keeps the account,
// the uploads and the sent letters in memory and answers in the ZalveRa_Response XML that the ZalveRa classes read.
// Start: dotnet run --project stubs/BririTorServer -- --port 8443 --http-port 8080 --email user@example.com
//        --password secret --plan Business --sends-max 10 --version 9.9.9.9 --installer FILE --cert-out FILE
using System.Net;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text.Json;
using System.Xml.Linq;

var builder = WebApplication.CreateBuilder(args);
var config = builder.Configuration;
var account = new Account(config["email"] ?? "user@example.com", config["password"] ?? "secret",
    config["plan"] ?? "Business", int.Parse(config["sends-max"] ?? "10"));
var version = config["version"] ?? "1.0.0.0";
var installer = config["installer"];

// A self-signed certificate for localhost; its public part goes to --cert-out for `cert-sync --user`, its key
// beside it, and both are used again at the next start so that the certificate Mono trusts stays the same.
var certOut = config["cert-out"] ?? "briritor-stub.pem";
X509Certificate2 certificate;
if (File.Exists(certOut) && File.Exists(certOut + ".key"))
{
    certificate = X509Certificate2.CreateFromPemFile(certOut, certOut + ".key");
}
else
{
    using var key = RSA.Create(2048);
    var request = new CertificateRequest("CN=localhost", key, HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
    var names = new SubjectAlternativeNameBuilder();
    names.AddDnsName("localhost");
    names.AddIpAddress(IPAddress.Loopback);
    request.CertificateExtensions.Add(names.Build());
    certificate = request.CreateSelfSigned(DateTimeOffset.UtcNow.AddDays(-1), DateTimeOffset.UtcNow.AddYears(1));
    File.WriteAllText(certOut, certificate.ExportCertificatePem());
    File.WriteAllText(certOut + ".key", key.ExportPkcs8PrivateKeyPem());
}

builder.Logging.SetMinimumLevel(LogLevel.Warning);
builder.WebHost.ConfigureKestrel(kestrel =>
{
    kestrel.ListenLocalhost(int.Parse(config["port"] ?? "8443"), listen => listen.UseHttps(certificate));
    kestrel.ListenLocalhost(int.Parse(config["http-port"] ?? "8080"));
});

var app = builder.Build();
var sessions = new HashSet<string>();
var uploads = new Dictionary<string, List<UploadFile>>();
var downloadKeys = new Dictionary<string, string[]>();

app.MapGet("/client/login", (HttpContext context, string? email, string? password) =>
{
    if (email != account.Email || (password != account.Password && Uri.UnescapeDataString(password ?? "") != account.Password))
    {
        return Xml(Failure("login_failed", "Login failed"));
    }

    var session = Guid.NewGuid().ToString("N");
    lock (sessions)
    {
        sessions.Add(session);
    }
    context.Response.Cookies.Append("session", session);
    return Xml(Success(new XElement("data")));
});

app.MapPost("/client/call_api/{package}/{method}", async (HttpContext context, string package, string method) =>
{
    lock (sessions)
    {
        if (!sessions.Contains(context.Request.Cookies["session"] ?? ""))
        {
            return Results.Text("Not logged in");
        }
    }

    var form = await context.Request.ReadFormAsync();
    var chunk = form.Files["chunk"] == null ? null : await ReadAll(form.Files["chunk"]!);
    lock (uploads)
    {
        return Xml((package + "/" + method) switch
        {
            "common/get_account" => Success(new XElement("data",
                new XElement("sends_used", account.SendsUsed), new XElement("sends_max", account.SendsMax))),
            "common/get_plan" => Success(new XElement("data", new XElement("name", account.Plan))),
            "uploader/init" => Init(form),
            "uploader/get_state" => GetState(form["upload_id"]),
            "uploader/upload" => AddChunk(form["upload_id"], form["file_id"], chunk),
            "exchange/is_able_to_send" => Success(new XElement("data", account.SendsUsed < account.SendsMax ? "1" : "0")),
            "exchange/send" => Send(form),
            "exchange/get_sent_files" => GetSentFiles(form["sent_file_ids"]),
            _ => Failure("unknown_method", "Unknown method " + package + "/" + method)
        });
    }
});

app.MapGet("/tools/outlook/version.txt", () => version);
app.MapGet("/tools/outlook/BriritorOutlook.exe", () =>
    installer == null ? Results.NotFound() : Results.File(File.ReadAllBytes(installer), "application/octet-stream"));

app.Lifetime.ApplicationStarted.Register(() => Console.WriteLine("ready"));
app.Run();

XElement Init(IFormCollection form)
{
    var files = new List<UploadFile>();
    for (var i = 0; form.ContainsKey($"files[{i}][name]"); i++)
    {
        files.Add(new UploadFile(form[$"files[{i}][name]"]!, long.Parse(form[$"files[{i}][size]"]!), form[$"files[{i}][md5]"]!));
    }

    var uploadId = Guid.NewGuid().ToString("N");
    uploads[uploadId] = files;
    return Success(new XElement("data", uploadId));
}

XElement GetState(string? uploadId)
{
    if (uploadId == null || !uploads.TryGetValue(uploadId, out var files))
    {
        return Failure("unknown_upload", "Unknown upload " + uploadId);
    }

    return Success(new XElement("data", new XElement("files", files.Select((file, i) => new XElement("uploaded_file",
        new XElement("file_id", i),
        new XElement("name", file.Name),
        new XElement("uploaded_bytes", file.Received.Length),
        new XElement("total_bytes", file.Size),
        new XElement("md5", file.Md5),
        new XElement("calculated_md5", Convert.ToHexStringLower(MD5.HashData(file.Received.ToArray()))),
        new XElement("is_finished", file.IsFinished ? 1 : 0))))));
}

XElement AddChunk(string? uploadId, string? fileId, byte[]? chunk)
{
    if (uploadId == null || !uploads.TryGetValue(uploadId, out var files))
    {
        return Failure("unknown_upload", "Unknown upload " + uploadId);
    }

    if (!int.TryParse(fileId, out var index) || index < 0 || index >= files.Count || chunk == null)
    {
        return Failure("unknown_file", "Unknown file " + fileId);
    }

    files[index].Received.Write(chunk);
    return Success(new XElement("data"));
}

XElement Send(IFormCollection form)
{
    string uploadId = form["upload_id"]!;
    if (uploadId == null || !uploads.TryGetValue(uploadId, out var files) || !files.All(file => file.IsFinished))
    {
        return Failure("upload_not_finished", "Upload " + uploadId + " is unknown or not finished");
    }

    if (account.SendsUsed >= account.SendsMax)
    {
        return Failure("no_sends_left", "No sends left");
    }

    account.SendsUsed++;
    var sentFileId = Guid.NewGuid().ToString("N");
    var recipients = form["recipients"].ToString().Split(new[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    var downloadKey = Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(8));
    downloadKeys[sentFileId] = recipients.Select(_ => downloadKey).ToArray();
    Console.WriteLine("letter " + JsonSerializer.Serialize(new
    {
        sent_file_id = sentFileId, upload_id = uploadId, subject = form["subject"].ToString(), recipients = form["recipients"].ToString(),
        message = form["message"].ToString(), password = form["password"].ToString(), downloads_limit = form["downloads_limit"].ToString(),
        expiration_limit = form["expiration_limit"].ToString(), files = files.Select(file => file.Name), download_key = downloadKey
    }));
    return Success(new XElement("data", new XElement("Data", sentFileId)));
}

XElement GetSentFiles(string? sentFileIds)
{
    var known = (sentFileIds ?? "").Split(',').Where(downloadKeys.ContainsKey).ToList();
    if (known.Count == 0)
    {
        return Failure("unknown_sent_file", "Unknown sent files " + sentFileIds);
    }

    return Success(new XElement("data", known.Select(id => new XElement("Data", downloadKeys[id].Select(downloadKey =>
        new XElement("recipients", new XElement("stdClass", new XElement("common_download_key", downloadKey))))))));
}

static XElement Success(XElement data) => new("ZalveRa_Response", new XElement("status", 1), new XElement("errors"), data);

static XElement Failure(string code, string message) => new("ZalveRa_Response", new XElement("status", 0),
    new XElement("errors", new XElement("ZalveRa_Error", new XElement("code", code), new XElement("message", message))));

static IResult Xml(XElement response) => Results.Content(response.ToString(), "text/xml");

static async Task<byte[]> ReadAll(IFormFile file)
{
    using var buffer = new MemoryStream();
    await file.CopyToAsync(buffer);
    return buffer.ToArray();
}

class Account(string email, string password, string plan, int sendsMax)
{
    public string Email { get; } = email;
    public string Password { get; } = password;
    public string Plan { get; } = plan;
    public int SendsMax { get; } = sendsMax;
    public int SendsUsed { get; set; }
}

class UploadFile(string name, long size, string md5)
{
    public string Name { get; } = name;
    public long Size { get; } = size;
    public string Md5 { get; } = md5;
    public MemoryStream Received { get; } = new();
    public bool IsFinished => Received.Length >= Size;
}
