// Stand-in for the TELDANEX asset namespaces (outside code, not served by any registry); the game only names them.
namespace TELDANEX { }
namespace TELDANEX.DistrictOne { }
