// Builds the shared host and runs it until the process stops.
GALREVAN.BaseService.BaseServiceHost.Build(args).Run();
