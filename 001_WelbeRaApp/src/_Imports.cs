/*
 * Declares global usings so every file in this project sees these namespaces; the class has an
 * empty Execute.
 */
global using System;
global using System.Collections.Generic;
global using System.Linq;
global using System.Threading;
global using System.Threading.Tasks;
global using Microsoft.AspNetCore.Components.Web;
global using WelbeRa.App.Shared;
global using WelbeRa.App.Shared.Services;

namespace WelbeRa.App;

public class _Imports
{
    protected void Execute()
    {
    }
}
