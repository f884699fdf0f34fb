using System.Runtime.InteropServices;

[assembly: Guid("0ebe5091-3253-44d5-bb6f-8eee56d74c78")]
