// Stand-in for P31's MiniJSON: the in-level menu imports the namespace and calls nothing in it.
namespace P31.MiniJSON { }
