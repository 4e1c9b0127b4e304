# Builds the stand-ins in stubs/ and runs the tests, or the example, under Mono with them.
STUBS = stubs/setupapi/libsetupapi.so stubs/serial/libptyshim.so stubs/serial/touchsim
HOSTS = LD_LIBRARY_PATH=$(CURDIR)/stubs/setupapi LD_PRELOAD=$(CURDIR)/stubs/serial/libptyshim.so

test: $(STUBS)
	$(HOSTS) dotnet test tests

stubs/setupapi/libsetupapi.so: stubs/setupapi/setupapi.c
	gcc -shared -fPIC -O2 -o $@ $<

stubs/serial/libptyshim.so: stubs/serial/ptyshim.c
	gcc -shared -fPIC -O2 -o $@ $< -ldl

stubs/serial/touchsim: stubs/serial/touchsim.c
	gcc -O2 -o $@ $< -lutil

.PHONY: test
