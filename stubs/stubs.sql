-- Tables of the ReaderUtils stand-in: the agent heartbeat and the data sources.
CREATE TABLE IF NOT EXISTS agent_status (
    module VARCHAR(64) NOT NULL,
    machine VARCHAR(255) NOT NULL,
    ok TINYINT(1) NOT NULL,
    message TEXT,
    `interval` INT NOT NULL,
    lastBeat DATETIME NOT NULL,
    PRIMARY KEY (module, machine)
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;

CREATE TABLE IF NOT EXISTS sources (
    id INT NOT NULL AUTO_INCREMENT PRIMARY KEY,
    name VARCHAR(255) NOT NULL UNIQUE,
    shortName VARCHAR(64),
    type VARCHAR(64),
    url TEXT,
    description TEXT
) ENGINE=InnoDB DEFAULT CHARSET=utf8mb4;
