# Builds the stand-ins in stubs/ and runs the tests, or the example, under Mono with them.
STUBS = stubs/setupapi/libsetupapi.so stubs/serial/libptyshim.so stubs/serial/touchsim
HOSTS = LD_LIBRARY_PATH=$(CURDIR)/stubs/setupapi LD_PRELOAD=$(CURDIR)/stubs/serial/libptyshim.so

test: $(STUBS)
	dotnet build example
	tmp=$$(mktemp -d) && TMPDIR=$$tmp $(HOSTS) dotnet test tests; status=$$?; rm -rf $$tmp; exit $$status

# The example on the sample device tree, with a copy of the sample registry values.
example: $(STUBS)
	dotnet build example
	reg=$$(mktemp -d) && cp -r stubs/sample/registry/. $$reg && \
	MONO_REGISTRY_PATH=$$reg SETUPAPI_TREE=$(CURDIR)/stubs/sample/tree.txt $(HOSTS) mono example/bin/Debug/net48/Example.exe; \
	status=$$?; rm -rf $$reg; exit $$status

stubs/setupapi/libsetupapi.so: stubs/setupapi/setupapi.c
	gcc -shared -fPIC -O2 -o $@ $<

stubs/serial/libptyshim.so: stubs/serial/ptyshim.c
	gcc -shared -fPIC -O2 -o $@ $< -ldl

stubs/serial/touchsim: stubs/serial/touchsim.c
	gcc -O2 -o $@ $< -lutil

.PHONY: test example
