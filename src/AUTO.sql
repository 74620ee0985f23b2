-- AUTO.DB 歌曲資料庫: sqlite3 AUTO.DB < AUTO.sql
CREATE TABLE Songs (
  ID TEXT PRIMARY KEY,   -- 5 位數歌號
  singerlist TEXT,       -- 歌手
  Title TEXT,            -- 歌名
  Channel TEXT,          -- 1 左聲道伴唱, 2 右聲道伴唱, 3 立體聲
  Path TEXT,             -- 歌曲資料夾
  FileName TEXT          -- 歌曲檔名
);
