using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The e-mail screen's "send", with the mail store on a free localhost port that UNITY_URL_MAP points the script's address at.
public class MailTests : IDisposable
{
    readonly int port;
    readonly List<string> printed = new List<string>();

    public MailTests()
    {
        Engine.Reset();
        Scenes.Register();
        Engine.Output = printed.Add;
        // Binding to port 0 takes a free port from the system. Stopping the probe frees it for
        // MailStore, and leaves nothing listening when no store is started.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        // Points the script's address at the local port, so nothing is sent off the machine.
        Environment.SetEnvironmentVariable("UNITY_URL_MAP", "https://mail-store.example=http://localhost:" + port);
    }

    public void Dispose()
    {
        Engine.Output = null;
        // Cleared so later tests run without the mapping.
        Environment.SetEnvironmentVariable("UNITY_URL_MAP", null);
    }

    void SendFromTheForm(string email)
    {
        Engine.LoadScene("getMailScene");
        Engine.Run(0.1f);
        Engine.Touch(GameObject.Find("AddMail"), 0.1f);
        Engine.Type(email);
        Engine.Touch(GameObject.Find("Send"), 0.1f);
        Engine.Run(0.1f);
    }

    [Fact]
    public void SendStoresTheAddressThanksAndStartsRound2()
    {
        // Each stored address becomes one line in this file.
        var file = Path.GetTempFileName();
        var store = MailStore.Start(port, file);
        try
        {
            SendFromTheForm("ana@example.org");
            Assert.Equal(new[] { "ana@example.org" }, File.ReadAllLines(file));
            Assert.Equal("¡GRACIAS!", GameObject.Find("Sending").GetComponent<Text>().text);
            Assert.Contains(printed, line => line.EndsWith("Form upload complete!"));
            Engine.Run(1);
            Assert.Equal("fightScene", Engine.SceneName);
            Assert.Equal(2, GameManager.round);
        }
        finally { store.Stop(); }
    }

    [Fact]
    public void SendWithTheStoreDownReportsANetworkErrorAndStillStartsRound2()
    {
        // No store is started here, so the connection is refused. Round 2 still opens.
        SendFromTheForm("ana@example.org");
        Assert.DoesNotContain(printed, line => line.EndsWith("Form upload complete!"));
        Assert.Contains(printed, line => line.Contains($"POST http://localhost:{port}/emails.json: Connection refused"));
        Engine.Run(1);
        Assert.Equal("fightScene", Engine.SceneName);
    }
}
