// Namespaces that some SDK and app files import (IOrderClient, IRefundTransactionClient, the POS
// report, device, sync, settings and price list clients, EmployeePerformance) but from which they
// use no type. Declaring them lets those imports resolve; they hold no types of their own.
namespace WelbeRa.Shared.Extensions { }
namespace WelbeRa.Shared.Errors { }
namespace WelbeRa.Shared.Interfaces { }
namespace WelbeRa.Shared.Enums { }
