// Result<T> and PaginatedList<T> are named by most SDK files; several clients rely on this
// project-wide import instead of their own using.
global using WelbeRa.Shared.Models.Common;
