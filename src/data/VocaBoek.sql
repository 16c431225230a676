CREATE TABLE T_Vocab (
    SystemKey   TEXT PRIMARY KEY,
    FR          TEXT COLLATE NOCASE,
    NL          TEXT COLLATE NOCASE,
    ChallengeID TEXT,
    Checked     TEXT
);
