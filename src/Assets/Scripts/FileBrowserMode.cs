public enum FileBrowserMode
{
	Open, LoadFile, LoadDirectory, LoadProject, SaveProject, SaveDirectory, PrintDirectory, TilesImages
}
