-- The save database: one row per player's save, written and read by src/Assets/Scripts/DBManager.cs.
CREATE TABLE IF NOT EXISTS game_saves (
    save_id INT NOT NULL PRIMARY KEY,
    amount_lived_days INT NOT NULL DEFAULT 0,
    progress LONGTEXT NOT NULL,
    save_time DATETIME NOT NULL,
    bundle_version_code INT NOT NULL
);
