/* 替身：Windows Server 2003。用 LD_PRELOAD 载入，uname() 调用真正的系统调用后把 release 改成 5.2.3790，
   Mono 因而把 Environment.OSVersion 报为 5.2。 */
#define _GNU_SOURCE
#include <string.h>
#include <sys/syscall.h>
#include <sys/utsname.h>
#include <unistd.h>

int uname(struct utsname *buf)
{
	int ret = (int)syscall(SYS_uname, buf);
	if (ret == 0)
		strcpy(buf->release, "5.2.3790");
	return ret;
}
