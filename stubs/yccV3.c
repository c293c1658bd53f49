/*
 * yccV3.dll stand-in: a plain replacement for the port driver DLL that GBDFT loads.
 * It touches no I/O port. Each gb_outp call appends one line, the port and the byte
 * in hex, to yccV3.log in the TEMP folder, so that what Park and Unark send can be read.
 * Built with 32-bit MinGW into src/GBDFT/yccV3.dll, where the driver's DLL goes.
 */
#include <stdio.h>
#include <stdlib.h>

__declspec(dllexport) void __cdecl gb_outp(unsigned int Port, unsigned char DataValue) {
	char _Path[1024];
	const char *_Dir = getenv("TEMP");
	FILE *_File;

	snprintf(_Path, sizeof(_Path), "%s\\yccV3.log", _Dir ? _Dir : ".");
	_File = fopen(_Path, "a");
	if(_File != NULL) {
		fprintf(_File, "0x%02X 0x%02X\n", Port, DataValue);
		fclose(_File);
	}
}
