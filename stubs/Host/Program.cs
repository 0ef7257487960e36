// Stands in for the Silverlight browser plug-in: starts the application, then reads commands from standard input.
new Stubs.PluginHost(new Visu2.App(), System.Console.Out).Lauf(System.Console.In);
