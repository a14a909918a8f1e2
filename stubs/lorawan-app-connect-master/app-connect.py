# Stand-in for app-connect.py in lorawan-app-connect-master.zip: a small script that holds the
# two marker lines that the generator patches. Put the real archive beside the exe for real use.
import json
import time

downlink_query_interval = 30


def load_default_app(path):
    with open(path) as config:
        output = config.read()
    default_app = json.loads(output)
    return default_app


if __name__ == "__main__":
    while True:
        print(json.dumps(load_default_app("app-connect.json")))
        time.sleep(downlink_query_interval)
