public enum FileBrowserMode
{
	TilesImages, LoadFile = TilesImages, Open = TilesImages, LoadDirectory, LoadProject, SaveProject, SaveDirectory, PrintDirectory // выбор изображений плиток: окно файлов зовёт его LoadFile, InputManager - Open
}
