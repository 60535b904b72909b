// Stand-in for the vendor's servers: the centralized API routes the client calls, answered from what was sent and stored.
using CentralizedAPI.Models;
using CentralizedAPI.Reports;
using CentralizedAPI.Requests;
using CentralizedAPI.Responses;
using Microsoft.AspNetCore.Http.Features;
using Newtonsoft.Json;

namespace StandInServer {

	static class ApiRoutes {

		public static void Map(WebApplication app, bool testRoutes) {
			// Reads the body once and finds the signer from the X-SIGNATURE headers.
			app.Use(async (c, next) => {
				string body = await new StreamReader(c.Request.Body).ReadToEndAsync();
				string uri = $"{c.Request.Scheme}://{c.Request.Host}{c.Features.Get<IHttpRequestFeature>().RawTarget}";
				lock (Store.Gate) {
					c.Items["user"] = Store.CheckSignature(c.Request.Method, uri, c.Request.Headers["X-SIGNATURE-GUID"], c.Request.Headers["X-SIGNATURE"], c.Request.Headers["X-TIMESTAMP"], body);
				}
				c.Items["body"] = body;
				await next();
			});

			// Unsigned routes
			app.MapGet("/login/{machineId}", (HttpContext c, string machineId) => Open(c, body => {
				var user = Store.Users.FirstOrDefault(u => u.IsMachine && u.MachineId == machineId);
				if (user == null) {
					user = new User() { Id = Store.NextId(), IsMachine = true, MachineId = machineId, DisplayName = "" };
					Store.Users.Add(user);
				}
				return Json(Store.NewSignature(user));
			}));
			app.MapPost("/login", (HttpContext c) => Open(c, body => {
				var request = JsonConvert.DeserializeObject<LoginRequest>(body);
				var user = Store.FindUser(request?.UserName);
				if (user == null || user.Password != request.Password) {
					return Error(401, "InvalidCredentials", "Wrong user name or password.");
				}
				return Json(Store.NewSignature(user));
			}));
			app.MapPost("/userexists", (HttpContext c) => Open(c, body => {
				var request = JsonConvert.DeserializeObject<LoginRequest>(body);
				return Store.FindUser(request?.UserName) != null ? Error(409, "UsernameAlreadyTaken", "An account already uses this user name.") : Results.Ok();
			}));
			foreach (var route in new[] { "/register", "/register/v2" }) {
				app.MapPost(route, (HttpContext c) => Open(c, body => {
					var request = JsonConvert.DeserializeObject<RegisterRequest>(body);
					if (string.IsNullOrEmpty(request?.UserName) || string.IsNullOrEmpty(request.Password)) {
						return Error(400, "InvalidRequest", "A user name and a password are required.");
					}
					if (!string.IsNullOrEmpty(request.SubscriptionKey)) {
						return Error(400, "InvalidSubscriptionKey", "This subscription key is not valid.");
					}
					if (Store.FindUser(request.UserName) != null) {
						return Error(409, "UsernameAlreadyTaken", "An account already uses this user name.");
					}
					Store.Users.Add(new User() { Id = Store.NextId(), UserName = request.UserName, Password = request.Password, DisplayName = request.DisplayName });
					return Results.Ok();
				}));
			}
			app.MapGet("/resetpassword", (HttpContext c, string username) => Open(c, body => {
				var user = Store.FindUser(username);
				if (user == null) {
					return Error(404, "UserNotFound", "No account uses this user name.");
				}
				user.ResetToken = Store.NewSecret();
				// Stands in for the e-mail that carries the token.
				Console.WriteLine($"Password reset token for {user.UserName}: {user.ResetToken}");
				return Results.Ok();
			}));
			app.MapPost("/resetpassword", (HttpContext c) => Open(c, body => {
				var request = JsonConvert.DeserializeObject<ResetPasswordRequest>(body);
				var user = Store.Users.FirstOrDefault(u => u.ResetToken != null && u.ResetToken == request?.Token);
				if (user == null || string.IsNullOrEmpty(request.Password)) {
					return Error(400, "InvalidToken", "This reset link is not valid.");
				}
				user.Password = request.Password;
				user.ResetToken = null;
				return Results.Ok();
			}));
			app.MapGet("/customization/{id:guid}", (HttpContext c, Guid id) => Open(c, body =>
				Store.Customizations.TryGetValue(id, out var customization) ? Json(customization.Info) : Results.NotFound()));
			app.MapGet("/customization/{id:guid}/logo{extension}", (HttpContext c, Guid id, string extension) => Open(c, body =>
				Store.Customizations.TryGetValue(id, out var customization) && customization.Logo != null && customization.LogoExtension == extension
					? Results.Bytes(customization.Logo, "application/octet-stream") : Results.NotFound()));
			app.MapGet("/ip", (HttpContext c) => {
				var address = c.Connection.RemoteIpAddress;
				return Results.Text((address.IsIPv4MappedToIPv6 ? address.MapToIPv4() : address).ToString());
			});
			app.MapGet("/downloads/remotesupportv3/RemoteSupport-version.txt", () => Results.Text(Store.LatestVersion));

			// Signed routes
			app.MapGet("/logout", (HttpContext c) => Signed(c, (user, body) => {
				foreach (var guid in Store.Signatures.Where(s => s.Value.User == user).Select(s => s.Key).ToList()) {
					Store.Signatures.Remove(guid);
				}
				return Results.Ok();
			}));
			app.MapGet("/computer/{machineId}", (HttpContext c, string machineId) => Signed(c, (user, body) => Json(Store.Answer(Store.ComputerByMachineId(machineId)))));
			app.MapGet("/computer/{machineId}/claim", (HttpContext c, string machineId) => Signed(c, (user, body) => {
				Store.ComputerByMachineId(machineId).OwnerUserId = user.Id;
				return Results.Ok();
			}));
			app.MapGet("/computer/{remoteSupportId}/relay", (HttpContext c, string remoteSupportId) => Signed(c, (user, body) => {
				var computer = Store.ComputerById(remoteSupportId);
				return computer == null ? Results.NotFound() : Json(Store.Answer(computer));
			}));
			app.MapGet("/computer/{remoteSupportId}/notifyunattendedenabled", (HttpContext c, string remoteSupportId, bool isenabled) => Signed(c, (user, body) => {
				var computer = Store.ComputerById(remoteSupportId);
				if (computer == null) {
					return Results.NotFound();
				}
				computer.IsUnattendedEnabled = isenabled;
				return Results.Ok();
			}));
			app.MapPost("/computer/{machineId}/wol-info", (HttpContext c, string machineId) => Signed(c, (user, body) => {
				var infos = JsonConvert.DeserializeObject<WakeOnLanInfos>(body);
				var computer = Store.ComputerByMachineId(machineId);
				// Addresses come alone; the switch comes alone.
				if (infos.IpAddress != null || infos.MacAddresses != null) {
					computer.LastIpAddress = infos.IpAddress;
					computer.LastMacAddresses = infos.MacAddresses;
				} else {
					computer.IsWakeOnLanEnabled = infos.IsEnabled;
				}
				return Json(Store.Answer(computer));
			}));
			app.MapGet("/userinfo", (HttpContext c) => Signed(c, (user, body) => Json(Store.UserInfo(user))));
			foreach (var route in new[] { "/userinfo", "/userinfo/v2" }) {
				app.MapPost(route, (HttpContext c) => Signed(c, (user, body) => {
					user.DisplayName = JsonConvert.DeserializeObject<ClientUserInfoResponse>(body).DisplayName;
					return Json(Store.UserInfo(user));
				}));
			}
			foreach (var route in new[] { "/usercomputers", "/usercomputers/v2" }) {
				app.MapGet(route, (HttpContext c) => Signed(c, (user, body) => Json(new UserComputersAndFoldersResponse() {
					UserComputers = Store.UserComputers.Where(uc => uc.UserId == user.Id).Select(Computed).ToList(),
					UserComputerFolders = Store.Folders.Where(f => f.UserId == user.Id).ToList()
				})));
			}
			foreach (var route in new[] { "/usercomputer", "/usercomputer/v2" }) {
				app.MapPost(route, (HttpContext c) => Signed(c, (user, body) => {
					var entry = JsonConvert.DeserializeObject<UserComputerResponse>(body);
					// A folder given by its name alone (the /folder-name switch) is the user's folder of that name, made when missing.
					if (entry.FolderId == 0 && !string.IsNullOrEmpty(entry.FolderName)) {
						var named = Store.Folders.FirstOrDefault(f => f.UserId == user.Id && f.ParentId == null && f.Name == entry.FolderName);
						if (named == null) {
							Store.Folders.Add(named = new UserComputerFolderResponse() { Id = Store.NextId(), UserId = user.Id, Name = entry.FolderName });
						}
						entry.FolderId = named.Id;
					}
					if (entry.FolderId != 0 && !Store.Folders.Any(f => f.Id == entry.FolderId && f.UserId == user.Id)) {
						return Error(404, "FolderNotFound", "This folder does not exist.");
					}
					entry.UserId = user.Id;
					// A user's address book holds one entry a computer: a new entry for a computer already in it replaces that entry.
					var existing = entry.UserComputerId == 0 ? Store.UserComputers.FirstOrDefault(uc => uc.UserId == user.Id && uc.RemoteSupportId == entry.RemoteSupportId) : null;
					if (existing != null) {
						entry.UserComputerId = existing.UserComputerId;
						Store.UserComputers.Remove(existing);
					} else if (entry.UserComputerId == 0) {
						entry.UserComputerId = Store.NextId();
					} else if (Store.UserComputers.RemoveAll(uc => uc.UserComputerId == entry.UserComputerId && uc.UserId == user.Id) == 0) {
						return Results.NotFound();
					}
					Store.UserComputers.Add(entry);
					return Json(Computed(entry));
				}));
				app.MapDelete(route + "/{id:int}", (HttpContext c, int id) => Signed(c, (user, body) =>
					Store.UserComputers.RemoveAll(uc => uc.UserComputerId == id && uc.UserId == user.Id) > 0 ? Results.Ok() : Results.NotFound()));
			}
			foreach (var route in new[] { "/usercomputerfolder", "/usercomputerfolder/v2" }) {
				app.MapPost(route, (HttpContext c) => Signed(c, (user, body) => {
					var folder = JsonConvert.DeserializeObject<UserComputerFolderResponse>(body);
					if (folder.ParentId != null && !Store.Folders.Any(f => f.Id == folder.ParentId && f.UserId == user.Id)) {
						return Error(404, "FolderNotFound", "The parent folder does not exist.");
					}
					folder.UserId = user.Id;
					if (folder.Id == 0) {
						folder.Id = Store.NextId();
					} else if (Store.Folders.RemoveAll(f => f.Id == folder.Id && f.UserId == user.Id) == 0) {
						return Results.NotFound();
					}
					Store.Folders.Add(folder);
					return Json(folder);
				}));
				app.MapDelete(route + "/{id:int}", (HttpContext c, int id, bool? deleterecursively) => Signed(c, (user, body) => {
					var folder = Store.Folders.FirstOrDefault(f => f.Id == id && f.UserId == user.Id);
					if (folder == null) {
						return Error(404, "FolderNotFound", "This folder does not exist.");
					}
					var tree = new List<int>() { id };
					for (int i = 0; i < tree.Count; i++) {
						tree.AddRange(Store.Folders.Where(f => f.ParentId == tree[i]).Select(f => f.Id));
					}
					bool isEmpty = tree.Count == 1 && !Store.UserComputers.Any(uc => uc.FolderId == id);
					if (!isEmpty && deleterecursively != true) {
						return Error(409, "FolderNotEmpty", "This folder holds computers or folders.");
					}
					Store.Folders.RemoveAll(f => tree.Contains(f.Id));
					Store.UserComputers.RemoveAll(uc => tree.Contains(uc.FolderId));
					return Results.Ok();
				}));
			}
			app.MapGet("/report/{reportName}", (HttpContext c, string reportName, long? from, long? to) => Signed(c, (user, body) => {
				DateTime end = DateTime.UtcNow, start;
				switch (reportName) {
					case SumUpReportName.Last7Days: start = end.AddDays(-7); break;
					case SumUpReportName.Last30Days: start = end.AddDays(-30); break;
					case SumUpReportName.Custom:
						start = from != null ? new DateTime(from.Value) : DateTime.MinValue;
						end = to != null ? new DateTime(to.Value) : end;
						break;
					default: return Error(404, "UnknownReport", "This report does not exist.");
				}
				var sessions = Store.SessionsOf(user, start, end);
				return Json(new SumUpReportResponse() { StartDate = start, EndDate = end, TotalSessions = sessions.Count, TotalMinutes = sessions.Sum(s => s.Duration) });
			}));
			app.MapGet("/report", (HttpContext c, long? from, long? to) => Signed(c, (user, body) =>
				Json(Store.SessionsOf(user, from != null ? new DateTime(from.Value) : DateTime.MinValue, to != null ? new DateTime(to.Value) : DateTime.MaxValue))));
			app.MapPost("/report/{sessionId:int}", (HttpContext c, int sessionId) => Signed(c, (user, body) => {
				var session = Store.SessionsOf(user, DateTime.MinValue, DateTime.MaxValue).FirstOrDefault(s => s.Id == sessionId);
				if (session == null) {
					return Results.NotFound();
				}
				session.Comment = JsonConvert.DeserializeObject<ChangeSessionCommentRequest>(body).Comment;
				return Results.Ok();
			}));
			app.MapPost("/customization", (HttpContext c) => Signed(c, (user, body) => {
				var request = JsonConvert.DeserializeObject<CreateCustomizationRequest>(body);
				var id = Guid.NewGuid();
				var customization = new Customization() { Info = request.CustomizationInfo ?? new Common.Client.Models.CustomizationInfo() };
				if (!string.IsNullOrEmpty(request.LogoContent)) {
					customization.Logo = Convert.FromBase64String(request.LogoContent);
					customization.LogoExtension = request.LogoExtension;
					customization.Info.LogoUrl = $"customization/{id}/logo{request.LogoExtension}";
				}
				Store.Customizations[id] = customization;
				return Results.Text(id.ToString());
			}));

			if (testRoutes) {
				MapTestRoutes(app);
			}
		}

		/// <summary>
		/// Only a test's own call gives a subscription, moves a trial start back or reads a reset token
		/// (the server must be started with --test-routes).
		/// </summary>
		static void MapTestRoutes(WebApplication app) {
			app.MapPost("/test/subscription", (HttpContext c, string username, int version) => Open(c, body => {
				var user = Store.FindUser(username);
				if (user == null) {
					return Results.NotFound();
				}
				user.Subscription = new ClientSubscriptionResponse() { Version = version, EndDate = DateTime.UtcNow.AddYears(1) };
				return Results.Ok();
			}));
			app.MapPost("/test/trial", (HttpContext c, string remotesupportid, int daysback) => Open(c, body => {
				var computer = Store.ComputerById(remotesupportid);
				if (computer == null) {
					return Results.NotFound();
				}
				computer.TrialStartedAt = computer.TrialStartedAt.AddDays(-daysback);
				return Results.Ok();
			}));
			app.MapGet("/test/resettoken", (HttpContext c, string username) => Open(c, body => {
				var user = Store.FindUser(username);
				return user?.ResetToken == null ? Results.NotFound() : Results.Text(user.ResetToken);
			}));
		}

		/// <summary>
		/// An address book entry with what the server knows of its computer.
		/// </summary>
		static UserComputerResponse Computed(UserComputerResponse entry) {
			var result = new UserComputerResponse(entry);
			result.FolderName = Store.Folders.FirstOrDefault(f => f.Id == entry.FolderId)?.Name;
			var computer = Store.ComputerById(entry.RemoteSupportId);
			if (computer != null) {
				result.IsConnected = Relay.IsSharing(computer.RemoteSupportId);
				result.IsUnattendedEnabled = computer.IsUnattendedEnabled;
				result.IsWakeOnLanEnabled = computer.IsWakeOnLanEnabled;
				result.LastIpv4Address = computer.LastIpAddress;
				result.LastMacAddresses = computer.LastMacAddresses;
			}
			return result;
		}

		static IResult Signed(HttpContext c, Func<User, string, IResult> handler) {
			if (c.Items["user"] is not User user) {
				return Results.Unauthorized();
			}
			lock (Store.Gate) {
				return handler(user, (string)c.Items["body"]);
			}
		}

		static IResult Open(HttpContext c, Func<string, IResult> handler) {
			lock (Store.Gate) {
				return handler((string)c.Items["body"]);
			}
		}

		static IResult Json(object value) => Results.Text(JsonConvert.SerializeObject(value), "application/json");

		static IResult Error(int status, string type, string title) =>
			Results.Text(JsonConvert.SerializeObject(new ExceptionResponse() { type = type, title = title, status = status }), "application/json", null, status);
	}
}
