// Stand-in servers' start: the accounts web service on 127.0.0.1:443 and the game server on localhost (ports from the arguments, default 7001 and 7002).
using System;
using System.Threading.Tasks;

var accounts = new Accounts();
var game = new GameServer(accounts);
game.Start(args.Length > 0 ? int.Parse(args[0]) : 7001, args.Length > 1 ? int.Parse(args[1]) : 7002);
await accounts.Start();
Console.WriteLine($"Accounts service on https://127.0.0.1:443, game server {game.host} ports {game.commandPort} and {game.updatePort}");
await accounts.WaitForShutdown();
