/*
 * Part of the stand-in for the platform's server SDK library: module results reported after a run, and the
 * history of recent results.
 */
#include <stdlib.h>
#include <string.h>
#include "platform.h"

void report_module_result(Process *p, Module *m)
{
}
