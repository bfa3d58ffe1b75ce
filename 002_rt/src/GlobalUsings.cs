// The Inner entity files and rt/Database/Helpers/GameDatabaseService.cs were written for global usings.
global using System;
global using System.Collections.Generic;
global using System.Linq;
global using ELBELIA.RT.Database.Common;
global using ELBELIA.RT.Database.Entities;
global using RT.Shared;
global using Language = ELBELIA.RT.Services.Language;
