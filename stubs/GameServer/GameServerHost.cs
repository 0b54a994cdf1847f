// Stand-in for the game server and its remote-config server: one loopback HTTP host over ServerState.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Hosting.Server;
using Microsoft.AspNetCore.Hosting.Server.Features;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace GameServer
{
    public sealed class GameServerHost : IDisposable
    {
        public static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions
        {
            IncludeFields = true,
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
            Converters = { new DoubleJsonConverter() },
        };

        static readonly string[] s_LoggedParams = { "mission_id", "record_id", "multiple", "bonus", "cost", "code", "bind_code", "key", "value", "prize_id", "prize_ids" };

        readonly WebApplication m_App;

        public string BaseUrl { get; private set; }
        public ServerState State { get; }

        GameServerHost(WebApplication app, ServerState state)
        {
            m_App = app;
            State = state;
        }

        /// <summary>Starts on 127.0.0.1:port (0 picks a free port); settings default to GameServer.settings.json beside the assembly.</summary>
        public static GameServerHost Start(int port, string settingsPath = null)
        {
            var settings = ServerSettings.Load(settingsPath ?? Path.Combine(AppContext.BaseDirectory, "GameServer.settings.json"));
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.ConfigureKestrel(o => o.Listen(IPAddress.Loopback, port));
            var host = new GameServerHost(builder.Build(), new ServerState(settings));
            host.MapRoutes();
            host.m_App.StartAsync().GetAwaiter().GetResult();
            host.BaseUrl = host.m_App.Services.GetRequiredService<IServer>().Features.Get<IServerAddressesFeature>().Addresses.First();
            return host;
        }

        public void WaitForShutdown()
        {
            m_App.WaitForShutdown();
        }

        public void Dispose()
        {
            m_App.StopAsync().GetAwaiter().GetResult();
            ((IDisposable)m_App).Dispose();
        }

        void MapRoutes()
        {
            m_App.MapGet("/common/api/v1/health_check", () =>
            {
                string now;
                lock (State)
                {
                    now = new DateTimeOffset(State.Clock()).ToUnixTimeSeconds().ToString();
                }
                Log("/common/api/v1/health_check -> " + now);
                return Results.Text(now, "text/plain");
            });
            m_App.MapGet("/v1/kv/{app}/{ns}/{key}", (string app, string ns, string key) =>
            {
                bool found = State.Settings.remote_config.TryGetValue(key, out var value);
                Log(string.Format("/v1/kv/{0}/{1}/{2} -> success={3}", app, ns, key, found ? "true" : "false"));
                object reply = found
                    ? new { success = true, msg = "", data = new { app, k = key, ns, v = value.ValueKind == JsonValueKind.String ? Dated(value.GetString()) : JsonSerializer.Serialize(value, JsonOptions) } }
                    : new { success = false, msg = "key not found", data = (object)null };
                return Results.Text(JsonSerializer.Serialize(reply, JsonOptions), "application/json", Encoding.UTF8);
            });
            foreach (var route in Handlers.Routes)
            {
                m_App.MapGet(route.Key, (HttpContext ctx) => Handle(ctx, route.Key, route.Value));
            }
        }

        IResult Handle(HttpContext ctx, string path, Func<ServerState, Dictionary<string, string>, Reply> handler)
        {
            var query = ctx.Request.Query.ToDictionary(p => p.Key, p => p.Value.Count > 0 ? p.Value[0] : "");
            Reply reply;
            string json;
            lock (State)
            {
                if (!query.TryGetValue("sign", out string sign) || sign != Sign(State.Settings.sign_key, query))
                {
                    reply = Reply.Error(ResultCode.ERR_SIGN);
                }
                else
                {
                    try
                    {
                        reply = handler(State, query);
                    }
                    catch (Exception e) when (e is FormatException || e is OverflowException)
                    {
                        reply = Reply.Error(ResultCode.ERR_PARAM);
                    }
                }
                json = JsonSerializer.Serialize(reply, JsonOptions);
            }
            var line = new StringBuilder(path);
            line.Append(query.ContainsKey("user_id") ? " user_id=" + query["user_id"] : " device_id=" + query.GetValueOrDefault("device_id"));
            foreach (string key in s_LoggedParams.Where(query.ContainsKey))
            {
                line.Append(' ').Append(key).Append('=').Append(query[key]);
            }
            line.Append(" -> code=").Append(reply.code);
            if (reply.code != ResultCode.OK)
            {
                line.Append(' ').Append(reply.msg);
            }
            Log(line.ToString());
            return Results.Text(json, "application/json", Encoding.UTF8);
        }

        /// <summary>lower(md5_hex(signKey + "k=v&..." over every param but sign, ordered by key)), as the client signs.</summary>
        public static string Sign(string signKey, IEnumerable<KeyValuePair<string, string>> args)
        {
            var text = new StringBuilder(signKey);
            foreach (var p in args.Where(p => p.Key != "sign").OrderBy(p => p.Key, StringComparer.Ordinal))
            {
                text.Append(p.Key).Append('=').Append(p.Value).Append('&');
            }
            return Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(text.ToString().TrimEnd('&'))));
        }

        static readonly System.Text.RegularExpressions.Regex s_Day = new System.Text.RegularExpressions.Regex(@"\{today([+-]\d+)?:([^}]+)\}");

        /// <summary>A remote value with "{today:fmt}" or "{today-6:fmt}" in it gets the server's day there, so an activity can run today.</summary>
        string Dated(string v)
        {
            return s_Day.Replace(v, m => State.Clock().Date.AddDays(m.Groups[1].Success ? int.Parse(m.Groups[1].Value) : 0).ToString(m.Groups[2].Value, System.Globalization.CultureInfo.InvariantCulture));
        }

        static void Log(string line)
        {
            Console.WriteLine("GameServer: " + line);
        }
    }
}
